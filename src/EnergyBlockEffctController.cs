/*
 * Makes energy blocks glow when their vehicle loses armor by driving a float on the second
 * material of each listed mesh renderer. When this vehicle joins battle, Init scales the low,
 * middle and high intensities by a multiplier chosen from the number of blue blocks. Health events
 * raise a target intensity according to the size of the drop. Every Update fades that target at a
 * fixed rate, clamps it, and lets the applied value smoothly follow it. Before Init runs, the
 * scaled values are zero, so the clamp holds the target at zero.
 */
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.EffectsController;
using Bodykits;
using UnityEngine;

public class EnergyBlockEffctController : MonoBehaviour
{
    [SerializeField] private EnergyBlockEffectSettings _energyBlockEffectSettings;
    
    [SerializeField,Space(30)]
    private VehicleController _vehicle;
    [SerializeField] private MeshRenderer[] _meshRenderersForFinding;

    /// <summary>
    /// Settings values multiplied by the block coefficient, and set only by Init.
    /// </summary>
    private float _paramLowFrameWithCoeff;
    private float _paramMiddleFrameWithCoeff;
    private float _paramHiFrameWithCoeff;
    
    /// <summary>
    /// _param is the value written to the materials; _needParam is the target it moves toward.
    /// </summary>
    private float _param = 0f;
    private float _needParam = 0f;

    /// <summary>
    /// Velocity state that SmoothDamp carries between frames.
    /// </summary>
    private float _refForSmooth;
    /// <summary>
    /// Armor fraction seen at the last health event, starting at full (1).
    /// </summary>
    private float _lastApplyedHpPercent = 1f;

    private void Awake()
    {
        Dispatcher.Subscribe(EventId.TankHealthChanged, OnTankHealthChanged, 3);
        Dispatcher.Subscribe(EventId.TankJoinedBattle, OnTankJoinedBattle, 3);
    }

    private void Update()
    {
        // Target fades linearly. With a 0.8 target and a fade rate of 0.5 per second, one second
        // later it is 0.3, and it never goes below zero or above the high value.
        _needParam -= _energyBlockEffectSettings.ParamExtinctionForSecond * Time.deltaTime;
        _needParam = Mathf.Clamp(_needParam, 0, _paramHiFrameWithCoeff);
        
        // Follows the target over about ParamChangingTime seconds instead of jumping.
        _param = Mathf.SmoothDamp(_param ,_needParam, ref _refForSmooth, _energyBlockEffectSettings.ParamChangingTime);
        
        ApplyParametr();
    }

    /// <summary>
    /// A re-enabled object starts with no glow.
    /// </summary>
    private void OnEnable()
    {
        _param = 0;
        _needParam = 0;
    }

    private void OnDestroy()
    {
        Dispatcher.Unsubscribe(EventId.TankHealthChanged, OnTankHealthChanged);
         Dispatcher.Unsubscribe(EventId.TankJoinedBattle, OnTankJoinedBattle);
    }

    /// <summary>
    /// In the editor, fills the renderer list whenever the component is validated.
    /// </summary>
    private void OnValidate()
    {
        FindAllRenderers();
    }

    private void OnTankJoinedBattle(EventId id, EventInfo ei)
    {
        // For this event, int1 carries the player id of the vehicle that joined.
        var ei_I = (EventInfo_I)ei;
        int playerId = ei_I.int1;
        
        if (playerId == _vehicle.data.playerId)
        {
            Init();
        }
    }

    private void Init()
    {
        if (!_vehicle)
        {
            _vehicle = GetComponent<VehicleController>();
            if (!_vehicle)
            {
                _vehicle = GetComponentInParent<VehicleController>();
            }
        }

        // The count can only be 0, 1, 2 or 3. With zero blue blocks the coefficient is 0, so every
        // intensity is 0 and the effect never shows.
        switch (CountArmorBlockQuantity())
        {
            case 1:
                ApplyCoeffToValues(_energyBlockEffectSettings.OneBlockCoeff);
                break; 
            
            case 2:
                ApplyCoeffToValues(_energyBlockEffectSettings.TwoBlocksCoeff);
                break;
            
            case 3:
                ApplyCoeffToValues(_energyBlockEffectSettings.ThreeBlocksCoeff);
                break;
            
            default:
                ApplyCoeffToValues(0);
                break;
        }
    }

    private int CountArmorBlockQuantity()
    {
        int resultBlockQuantity = 0;

        // Block layout comes from the body kit container, selected by the vehicle's decal id.
        var kits = _vehicle.BodykitController.BlocksKitContainer.GetBlocksKitByDecalId(_vehicle.data.decalId);

        // A blue center block counts as one.
        if (kits.blockInCenter == EnergyBlockType.BigBlue || kits.blockInCenter == EnergyBlockType.SmallBlue)
        {
            resultBlockQuantity++;
        }

        // Blue side blocks count as two, so blue center plus blue sides gives 3 and selects
        // ThreeBlocksCoeff.
        if (kits.blocksOnSides == EnergyBlockType.BigBlue || kits.blocksOnSides == EnergyBlockType.SmallBlue)
        {
            resultBlockQuantity += 2;
        }
        
        return resultBlockQuantity;
    }

    private void ApplyCoeffToValues(float actualCoeff)
    {
        // Example: ParamLowFrame 0.3 with OneBlockCoeff 0.75 gives 0.225.
        _paramLowFrameWithCoeff = _energyBlockEffectSettings.ParamLowFrame * actualCoeff;
        _paramMiddleFrameWithCoeff = _energyBlockEffectSettings.ParamMiddleFrame * actualCoeff;
        _paramHiFrameWithCoeff = _energyBlockEffectSettings.ParamHiFrame * actualCoeff;
    }

    private void ApplyParametr()
    {
        // Runs every frame; renderers without a second material log an error each time and are
        // skipped.
        foreach (var renderer in _meshRenderersForFinding)
        {
            if (renderer.materials.Length < 2)
            {
                Debug.LogError(
                    $"Нет второго материала у объекта с рендерером {renderer.transform.gameObject.name}");
                continue;
            }

            // Unity's materials property returns per-renderer instances, so only this renderer's
            // copy is changed.
            renderer.materials[1].SetFloat(_energyBlockEffectSettings.ParamName, _param);
        }
    }

    private void OnTankHealthChanged(EventId id, EventInfo ei)
    {
        // For this event, int1 carries the player id whose health changed.
        var ei_II = (EventInfo_II)ei;
        int playerId = ei_II.int1;

        if (playerId != _vehicle.data.playerId)
        {
            return;
        }

        // Armor as a 0–1 fraction of max armor.
        float currentArmorPercent = (float)_vehicle.Armor/_vehicle.MaxArmor;

        // Any armor gain clears the glow target at once.
        if (currentArmorPercent > _lastApplyedHpPercent)
        {
            _needParam = 0;
        }
        else if(currentArmorPercent < _lastApplyedHpPercent)
        {
            // Example: last 1.0, now 0.85, so the drop is 0.15. That is between 0.1 and 0.25 with
            // the default settings, so the middle value is set.
            float damage = _lastApplyedHpPercent - currentArmorPercent;
        
            if (damage < _energyBlockEffectSettings.FirstBoundaryDamagePercent)
            {
                // Small hits add up, while larger hits replace the target. Update's clamp caps the
                // sum at the high value.
                _needParam += _paramLowFrameWithCoeff;
            }
            else if (damage < _energyBlockEffectSettings.SecondBoundaryDamagePercent)
            {
                _needParam = _paramMiddleFrameWithCoeff;
            }
            else
            {
                _needParam = _paramHiFrameWithCoeff;
            }
        }
        
        
        // Stored on every event for this vehicle, so the next drop is measured from here.
        _lastApplyedHpPercent = currentArmorPercent;
    }

    /// <summary>
    /// Fills the renderer list from every MeshRenderer under the vehicle, but only when the list is
    /// empty, so a hand-filled list is kept.
    /// </summary>
    private void FindAllRenderers()
    {
        if (!_vehicle)
        {
            _vehicle = GetComponent<VehicleController>();
            if (!_vehicle)
            {
                _vehicle = GetComponentInParent<VehicleController>();
            }
        }
        
        if (_vehicle)
        {
            if (_meshRenderersForFinding == null || _meshRenderersForFinding.Length == 0)
            {
                var renderers = new System.Collections.Generic.List<MeshRenderer>();
                
                foreach (var renderer in _vehicle.GetComponentsInChildren<MeshRenderer>())
                {
                    renderers.Add(renderer);
                }

                _meshRenderersForFinding = renderers.ToArray();
            }
        }
    }
}
