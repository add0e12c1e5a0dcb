/*
 * Animates float properties of one material slot on a renderer over _duration seconds. PlayEffect
 * swaps the slot's material for a copy of _materialWithAnimatedShader and syncs chosen properties
 * from the replaced material into it. Update then advances a timer, lerps each property by
 * progress, and restores the original material when time runs out. Linked animators are swapped
 * along with it and driven by progress remapped into their TimeFrame. An editor preview path swaps
 * shared materials instead; ChangePreviewState toggles it and SetParametr drives it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ShaderAnimation
{
    public class ShaderAnimationStandart : ShaderAnimationBase
    {
        #region Public Fields
        
        [HideInInspector]
        public string _info;
        public Material _materialWithAnimatedShader;
        public MaterialPropertyInfo[] _materialPropertyForSyncInfos;
        public Renderer _rendererForImpact;
        public Renderer _rendererForImpactLOD;
        /// <summary>
        /// Index into the renderer's material array; both swap paths index it directly.
        /// </summary>
        public int _materialForSwapIndex;
        public string _materialForSwapName;
        /// <summary>
        /// Length in seconds; progress is elapsed time divided by this.
        /// </summary>
        public float _duration = 1f;
        
        public MaterialPropertyAnimationSettings[] _propertysForAnimation;
        public OtherShaderAnimationCallSettings[] _otherShaderAnimationCallSettingses;
        #endregion
        
        #region Private Fields
        /// <summary>
        /// Material taken out of the slot, put back when the effect or preview ends.
        /// </summary>
        private Material _oldMaterial;
        /// <summary>
        /// Created once from _materialWithAnimatedShader and reused by every later swap.
        /// </summary>
        private Material _activeMatForAnimate;

        private float _timer;
        /// <summary>
        /// True from PlayEffect until the timer reaches _duration, and also reported as
        /// IsInProgress.
        /// </summary>
        private bool _needAnim;
        /// <summary>
        /// Current progress, from 0 to 1.
        /// </summary>
        private float _param;

        /// <summary>
        /// Linked entries whose animator was found. It is rebuilt on each PlayEffect and when a
        /// preview starts.
        /// </summary>
        private List<OtherShaderAnimationCallSettings> _checkedOtherShaderAnimationCallSettingses = new List<OtherShaderAnimationCallSettings>();
        #endregion

        #region Properties
        public bool InPreview { get; private set; }
        public float PreviewParam { get; }

        public override bool IsInProgress => _needAnim;

        #endregion

        private void Update()
        {
            if (!_needAnim)
            {
                return;
            }
            
            UpdateTimer();

            ApplyParametr();
        }

        private void UpdateTimer()
        {
            _timer += Time.deltaTime;

            // Clamping the timer makes the final progress exactly 1. Example: with a 1 s duration
            // and 0.02 s frames, the 50th frame ends the run.
            if (_timer >= _duration)
            {
                _timer = _duration;
                _needAnim = false;
                
                SwapMatBacks();
            }
            
            SetParametr(_timer / _duration);
        }

        /// <summary>
        /// Starting a preview rebuilds the linked list and swaps shared materials, while stopping
        /// it restores them. Each linked animator is then toggled too, so it swaps its own material
        /// and follows the parent's state.
        /// </summary>
        public void ChangePreviewState()
        {
            InPreview = !InPreview;

            if (InPreview)
            {
                CheckAndUpdateOtherShaderAnimationCallSettingses();
                
                SwapMatsEditor();
            }
            else
            {
                SwapMatBacksEditor();
            }
            
            foreach (var otherAnimSettingse in _checkedOtherShaderAnimationCallSettingses)
            {
                otherAnimSettingse.ShaderAnimator.ChangePreviewState();
            }
        }

        /// <summary>
        /// Each linked animator gets progress remapped into its TimeFrame, whose y is the window's
        /// end. Example: window (0.2, 0.6) and progress 0.5 give (0.5−0.2)/0.4 = 0.75. Progress 0.1
        /// clamps to 0.2 and gives 0.
        /// </summary>
        public void SetParametr(float param)
        {
            param = Mathf.Clamp01(param);
            
            _param = param;
            
            ApplyParametr();
            
            foreach (OtherShaderAnimationCallSettings otherAnimSettingse in _checkedOtherShaderAnimationCallSettingses)
            {
                float frameMin = otherAnimSettingse.TimeFrame.x;
                float dutationFrame = otherAnimSettingse.TimeFrame.y;

                float inClampParam = Mathf.Clamp(param, frameMin, dutationFrame);

                float normalisedParamToAnim = (inClampParam - frameMin) / (dutationFrame - frameMin);
                
                otherAnimSettingse.ShaderAnimator.SetParametr(normalisedParamToAnim);
            }
        }

        /// <summary>
        /// Rebuilds the array with the new entry appended.
        /// </summary>
        public void AddPropertyAnimation(MaterialPropertyAnimationSettings newPropertyAnimationSettings)
        {
            var _propsForAnim = _propertysForAnimation.ToList();
            _propsForAnim.Add(newPropertyAnimationSettings);
            _propertysForAnimation = _propsForAnim.ToArray();
        }

        /// <summary>
        /// Rebuilds the array without the entry at id; an id outside the array throws.
        /// </summary>
        public void RemovePropertyAnimation(int id)
        {
            var _propsForAnim = _propertysForAnimation.ToList();
            _propsForAnim.RemoveAt(id);
            _propertysForAnimation = _propsForAnim.ToArray();
        }

        /// <summary>
        /// Copies the first entry's TimeFrame to every other entry; with one entry or none, nothing
        /// changes.
        /// </summary>
        public void SyncAllOtherShaderAnimationCallSettingses()
        {
            for (var i = 0; i < _otherShaderAnimationCallSettingses.Length; i++)
            {
                if (i > 0)
                {
                    _otherShaderAnimationCallSettingses[i].TimeFrame = _otherShaderAnimationCallSettingses[0].TimeFrame;
                }
            }
        }

        private void CheckAndUpdateOtherShaderAnimationCallSettingses()
        {
            // Replaces the list instead of clearing it; entries whose animator is not found are
            // left out.
            _checkedOtherShaderAnimationCallSettingses = new List<OtherShaderAnimationCallSettings>();
                
            foreach (OtherShaderAnimationCallSettings otherShaderAnimationCallSettings in _otherShaderAnimationCallSettingses)
            {
                var otherShaderAnimationStandart = otherShaderAnimationCallSettings.ShaderAnimator;

                if (otherShaderAnimationStandart != null)
                {
                    _checkedOtherShaderAnimationCallSettingses.Add(otherShaderAnimationCallSettings);
                }
            }
        }

        private void ApplyParametr()
        {
            foreach (MaterialPropertyAnimationSettings prop in _propertysForAnimation)
            {
                // Example: start 0, end 2, progress 0.25 gives 0.5. This needs
                // _activeMatForAnimate, so a swap must have happened first.
                var param = Mathf.Lerp(prop.StartParamValue, prop.EndParamValue, _param);
                
                _activeMatForAnimate.SetFloat(prop.InShaderName, param);
            }
        }

        public override void PlayEffect()
        {
            // A second call while running logs an error and is ignored.
            if (_needAnim)
            {
                Debug.LogError("Тулза пока не готова принимать новую команду до завершения старой");
                return;
            }
            
            // Rebuilt before the swap, because the swap recurses into this list.
            CheckAndUpdateOtherShaderAnimationCallSettingses();
            
            SwapMatsForUseMatWithEffect();

            // Resetting and applying progress 0 right away gives start values from the first
            // frame. Linked animators get no PlayEffect; only this animator's SetParametr and
            // swaps drive them.
            _timer = 0f;
            _param = 0f;
            _needAnim = true;

            SetParametr(_param);
        }

        protected void SwapMatsForUseMatWithEffect()
        {
            // Unity hands back a copy of the array, so it must be assigned back for the swap to
            // take effect.
            Material[] materials = _rendererForImpact.materials;
            
            _oldMaterial = materials[_materialForSwapIndex];
            
            _activeMatForAnimate = _activeMatForAnimate ?? new Material(_materialWithAnimatedShader);

            // Copies the chosen properties from the replaced material, so the effect material
            // keeps its look where those properties are set.
            MaterialSyncTools.SyncMats(_activeMatForAnimate, _oldMaterial, _materialPropertyForSyncInfos);

            materials[_materialForSwapIndex] = _activeMatForAnimate;
            
            _rendererForImpact.materials = materials;
            
            if (_rendererForImpactLOD)
            {
                // The LOD renderer receives this renderer's whole material array, not just the
                // swapped slot.
                _rendererForImpactLOD.materials = materials;
            }
            
            foreach (OtherShaderAnimationCallSettings otherShaderAnimationCallSettings in _checkedOtherShaderAnimationCallSettingses)
            {
                // Each linked animator swaps using its own linked list as it was last rebuilt.
                otherShaderAnimationCallSettings.ShaderAnimator.SwapMatsForUseMatWithEffect();
            }
        }

        /// <summary>
        /// Restores the saved material into the slot, on the LOD renderer too, and recurses into
        /// linked animators.
        /// </summary>
        private void SwapMatBacks()
        {
            Material[] materials = _rendererForImpact.materials;
            materials[_materialForSwapIndex] = _oldMaterial;
            _rendererForImpact.materials = materials;
            
            if (_rendererForImpactLOD)
            {
                _rendererForImpactLOD.materials = materials;
            }
            
            foreach (OtherShaderAnimationCallSettings otherShaderAnimationCallSettings in _checkedOtherShaderAnimationCallSettingses)
            {
                otherShaderAnimationCallSettings.ShaderAnimator.SwapMatBacks();
            }
        }

        /// <summary>
        /// Editor preview variant. sharedMaterials changes the renderer's slots without making
        /// per-renderer instances. Linked animators are not visited here, because
        /// ChangePreviewState toggles them itself.
        /// </summary>
        private void SwapMatsEditor()
        {
             Material[] materials = _rendererForImpact.sharedMaterials;

            _oldMaterial = materials[_materialForSwapIndex];

            // The copy is made once and reused on later preview starts, as on the play path.
            _activeMatForAnimate = _activeMatForAnimate ?? new Material(_materialWithAnimatedShader);

            MaterialSyncTools.SyncMats(_activeMatForAnimate, _oldMaterial, _materialPropertyForSyncInfos);
            
            materials[_materialForSwapIndex] = _activeMatForAnimate;
            
            _rendererForImpact.sharedMaterials = materials;
            
            if (_rendererForImpactLOD)
            {
                _rendererForImpactLOD.sharedMaterials = materials;
            }
        }

        /// <summary>
        /// Puts the saved material back through sharedMaterials, on both renderers.
        /// </summary>
        private void SwapMatBacksEditor()
        {
            Material[] materials = _rendererForImpact.sharedMaterials;
            materials[_materialForSwapIndex] = _oldMaterial;
            _rendererForImpact.sharedMaterials = materials;
            
            if (_rendererForImpactLOD)
            {
                _rendererForImpactLOD.sharedMaterials = materials;
            }
        }
    }
}
