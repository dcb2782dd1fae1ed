/*
 * InputX: the game's input. It reads UnityEngine.Input, answers nothing while disabled, and while
 * simulation is on it replaces the pointer with the one the help animations drive (a simulated
 * press or release is seen in the frame after the call, a press at the point where it was made and
 * the moves after it from the next frame on), drawing the pointer image there. The
 * simulation belongs to the scene that turned it on: it ends when a new scene loads.
 * InputXExtended turns 0..1 screen positions into pixels.
 */
using UnityEngine;

namespace PRIDALIN
{
    public class InputX : MonoBehaviour
    {
        public static new bool enabled = true;
        static GameObject simulationScene;

        static InputX instance;
        static Texture2D pointerTexture;
        static readonly Touch[] noTouches = new Touch[0];
        static Vector2 simPosition, simDownPosition;
        static int simButton;
        static bool simHeld;
        static int simDownFrame = -1, simUpFrame = -1;

        public static InputX Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("InputX");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<InputX>();
                }
                return instance;
            }
        }

        public static bool simulationEnabled
        {
            get { return simulationScene != null; }
            set
            {
                if (value && simulationScene == null)
                {
                    simulationScene = new GameObject("InputXSimulation");
                    simulationScene.hideFlags = HideFlags.HideInHierarchy;
                }
                else if (!value && simulationScene != null)
                {
                    Destroy(simulationScene);
                    simulationScene = null;
                }
            }
        }

        // Reaching Instance makes the object that draws the pointer; nothing to reset.
        public void Init()
        {
        }

        public static void SetMousePointerTexture2D(Texture2D texture)
        {
            pointerTexture = texture;
            if (instance == null)
                instance = Instance;
        }

        public static Vector2 mousePosition
        {
            get
            {
                if (!simulationEnabled)
                    return Input.mousePosition;
                return simDownFrame == Time.frameCount ? simDownPosition : simPosition;
            }
        }

        public static Touch[] touches
        {
            get { return enabled && !simulationEnabled ? Input.touches : noTouches; }
        }

        public static bool GetMouseButton(int button)
        {
            if (!enabled)
                return false;
            if (simulationEnabled)
                return simHeld && button == simButton;
            return Input.GetMouseButton(button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            if (!enabled)
                return false;
            if (simulationEnabled)
                return simDownFrame == Time.frameCount && button == simButton;
            return Input.GetMouseButtonDown(button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            if (!enabled)
                return false;
            if (simulationEnabled)
                return simUpFrame == Time.frameCount && button == simButton;
            return Input.GetMouseButtonUp(button);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return enabled && Input.GetKeyDown(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return enabled && Input.GetKeyUp(key);
        }

        public static void SimulateGetMouseButtonDown(int button, Vector2 position)
        {
            simButton = button;
            simPosition = simDownPosition = position;
            simHeld = true;
            simDownFrame = Time.frameCount + 1;
        }

        public static void SimulateGetMouseButton(int button, Vector2 position)
        {
            simButton = button;
            simPosition = position;
            simHeld = true;
        }

        public static void SimulateGetMouseButtonUp(int button, Vector2 position)
        {
            simButton = button;
            simPosition = position;
            simHeld = false;
            simUpFrame = Time.frameCount + 1;
        }

        void OnGUI()
        {
            if (simulationEnabled && pointerTexture != null)
            {
                GUI.DrawTexture(new Rect(simPosition.x, Screen.height - simPosition.y,
                    pointerTexture.width, pointerTexture.height), pointerTexture);
            }
        }
    }

    public static class InputXExtended
    {
        public static Vector2 FromScreenNormalized(this Vector2 normalized)
        {
            return new Vector2(normalized.x * Screen.width, normalized.y * Screen.height);
        }
    }
}
