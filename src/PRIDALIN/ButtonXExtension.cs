/*
 * ButtonXExtension: buttons by name. Each frame ProcessInput raycasts the pointer through the
 * given camera; a press and release over the same collider named N calls Action_N on the
 * behaviour (private methods too) and plays the click sound. Presses on an element of a
 * PRIDALINScrollView go to that scroll view, which calls back Action_<scroll>_TouchDown(i) and,
 * for a tap, Action_<scroll>(i).
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace PRIDALIN
{
    public static class ButtonXExtension
    {
        class Press
        {
            public Transform button;
            public PRIDALINScrollView scrollView;
            public int element;
        }

        static AudioClip clickSound;
        static float clickVolume = 1f;
        static readonly Dictionary<MonoBehaviour, Press> presses = new Dictionary<MonoBehaviour, Press>();

        public static void SetButtonClickSound(AudioClip clip, float volume)
        {
            clickSound = clip;
            clickVolume = volume;
        }

        public static void ProcessInput(this MonoBehaviour behaviour, Camera cam)
        {
            Press press;
            presses.TryGetValue(behaviour, out press);
            Vector2 pointer = InputX.mousePosition;
            if (InputX.GetMouseButtonDown(0))
            {
                press = new Press();
                presses[behaviour] = press;
                press.button = HitUnder(pointer, cam);
                if (press.button == null)
                    return;
                Transform element;
                press.scrollView = PRIDALINScrollView.FindByElement(press.button, out element);
                if (press.scrollView != null)
                {
                    press.element = press.scrollView.TouchDown(element, pointer, cam);
                    Call(behaviour, "Action_" + press.scrollView.name + "_TouchDown", press.element);
                }
            }
            else if (press == null)
            {
                return;
            }
            else if (InputX.GetMouseButton(0))
            {
                if (press.scrollView != null)
                    press.scrollView.DragTo(pointer);
            }
            else if (InputX.GetMouseButtonUp(0))
            {
                presses.Remove(behaviour);
                if (press.scrollView != null)
                {
                    if (!press.scrollView.HasScrolled)
                        Call(behaviour, "Action_" + press.scrollView.name, press.element);
                }
                else if (press.button != null && HitUnder(pointer, cam) == press.button)
                {
                    if (Call(behaviour, "Action_" + press.button.name, null))
                        SoundPlayer.Play2DSound(clickSound, clickVolume);
                }
            }
        }

        static Transform HitUnder(Vector2 pointer, Camera cam)
        {
            RaycastHit hit;
            if (Physics.Raycast(cam.ScreenPointToRay(pointer), out hit, 10000f))
                return hit.transform;
            return null;
        }

        /// <summary>
        /// Calls the named method, private or inherited, taking no argument or the given int.
        /// </summary>
        internal static bool Call(MonoBehaviour behaviour, string method, object index)
        {
            Type[] signature = index == null ? Type.EmptyTypes : new Type[] { typeof(int) };
            for (Type t = behaviour.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                    | BindingFlags.DeclaredOnly, null, signature, null);
                if (m != null)
                {
                    m.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null,
                        index == null ? null : new object[] { index }, null);
                    return true;
                }
            }
            return false;
        }
    }
}
