/*
 * Serializable data for the shader animation tools. The first type names one animated float and
 * the start and end values lerped by progress. The second describes a property by name, id and
 * type so MaterialSyncTools can copy its value between materials.
 */
using System;
using UnityEngine;

namespace ShaderAnimation
{
    [Serializable]
    public class MaterialPropertyAnimationSettings
    {
        public string InShaderName;
        [HideInInspector] public int InShaderId;

        public float StartParamValue = 0f;
        public float EndParamValue = 1f;
    }
    
    [Serializable]
    public class MaterialPropertyInfo
    {
        public string InShaderName;
        public int InShaderId;

        public ShaderPropertyType Type;

        public MaterialPropertyInfo(string inShaderName, int inShaderId, ShaderPropertyType type)
        {
            InShaderName = inShaderName;
            InShaderId = inShaderId;
            Type = type;
        }
    }
}
