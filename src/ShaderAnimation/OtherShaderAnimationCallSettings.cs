/*
 * Links another ShaderAnimationStandart, found under Handler including inactive children, with the
 * part of the parent's progress in which it plays.
 */
using System;
using UnityEngine;

namespace ShaderAnimation
{
    [Serializable]
    public class OtherShaderAnimationCallSettings
    {
        public GameObject Handler;
        public Vector2 TimeFrame;

        private ShaderAnimationStandart _shaderAnimator;
        /// <summary>
        /// Looked up once on first access and then reused; Handler must be set by then.
        /// </summary>
        public ShaderAnimationStandart ShaderAnimator =>
            _shaderAnimator ?? (_shaderAnimator = Handler.GetComponentInChildren<ShaderAnimationStandart>(true));

        public OtherShaderAnimationCallSettings()
        {
            Handler = null;
            
            // The default window (0, 1) spans the parent's whole progress.
            TimeFrame = new Vector2(0, 1);
        }
    }
}
