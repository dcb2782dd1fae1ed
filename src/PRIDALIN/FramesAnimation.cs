/*
 * FramesAnimation: steps its renderer's main texture through textureArray at framesPerSecond,
 * looping, with start, pause, resume and stop.
 */
using UnityEngine;

namespace PRIDALIN
{
    public class FramesAnimation : MonoBehaviour
    {
        public Texture2D[] textureArray;
        /// <summary>
        /// The frame is floor(time × 10) mod length, so playback loops; e.g. 1.25 s gives frame 12,
        /// which on five textures shows texture 2.
        /// </summary>
        const float framesPerSecond = 10;
        private bool playing;
        private float time;

        public void StartAnimation()
        {
            time = 0;
            playing = true;
            ShowFrame();
        }

        public void PauseAnimation()
        {
            playing = false;
        }

        public void ResumeAnimation()
        {
            playing = true;
        }

        public void StopAnimation()
        {
            playing = false;
            // Stop rewinds and shows frame 0, while Pause keeps time, so Resume continues from the
            // same frame.
            time = 0;
            ShowFrame();
        }

        void Update()
        {
            if (!playing)
                return;
            time += Time.deltaTime;
            ShowFrame();
        }

        void ShowFrame()
        {
            // With no textures or no renderer, the current texture is left as it is.
            if (textureArray == null || textureArray.Length == 0 || !renderer)
                return;
            int frame = (int)(time * framesPerSecond) % textureArray.Length;
            renderer.material.mainTexture = textureArray[frame];
        }
    }
}
