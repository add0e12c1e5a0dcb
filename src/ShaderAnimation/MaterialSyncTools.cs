/*
 * Copies listed shader property values from one material to another by property name. It chooses
 * the getter and setter pair from each entry's type, and entries are processed in array order.
 */
using System;
using UnityEngine;

namespace ShaderAnimation
{
    public static class MaterialSyncTools
    {
        public static void SyncMats(Material forChange, Material origin, MaterialPropertyInfo[] _propertiyForSyncInfos)
        {
            foreach (MaterialPropertyInfo info in _propertiyForSyncInfos)
            {
                var propName = info.InShaderName;
                switch (info.Type)
                {
                    case ShaderPropertyType.Color:
                        forChange.SetColor(propName, origin.GetColor(propName));
                        break;

                    case ShaderPropertyType.Vector:
                        forChange.SetVector(propName, origin.GetVector(propName));
                        break;

                    case ShaderPropertyType.Float:
                    // Range properties are stored as floats, so they share the float copy.
                    case ShaderPropertyType.Range:
                        forChange.SetFloat(propName, origin.GetFloat(propName));
                        break;

                    // Textures also copy their offset and scale, so tiling matches the source.
                    case ShaderPropertyType.TexEnv:
                        forChange.SetTexture(propName, origin.GetTexture(propName));
                        forChange.SetTextureOffset(propName, origin.GetTextureOffset(propName));
                        forChange.SetTextureScale(propName, origin.GetTextureScale(propName));
                        break;

                    default:
                        // Any other type throws, and properties earlier in the list have already
                        // been written.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
    }
}
