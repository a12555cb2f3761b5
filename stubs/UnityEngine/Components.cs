// Stand-in for the Unity engine (not Unity): animator, light, camera, and the UI and event system parts that the scripts use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // Keeps parameters; animations move nothing. Every state is a 1 s clip that begins at the last parameter change.
    public class Animator : Behaviour
    {
        Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        double changed;

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
            changed = Engine.time;
        }

        public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;
        public void SetTrigger(string name) => SetBool(name, true);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { normalizedTime = (float)(Engine.time - changed) };
        public bool IsInTransition(int layerIndex) => false;

        internal override Component Clone()
        {
            var copy = (Animator)base.Clone();
            copy.parameters = new Dictionary<string, bool>(parameters);
            return copy;
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    public class Light : Behaviour
    {
        public float range = 10, intensity = 1;
    }

    public class Camera : Behaviour
    {
        public float aspect = 1, orthographicSize = 5;

        // The first enabled camera tagged "MainCamera".
        public static Camera main => Engine.Objects().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Button : MonoBehaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);
            public void Invoke() => listeners.ToList().ForEach(call => call());
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

        // As Unity's input module: "Submit" clicks the selected object's Button while that object is active.
        void Update()
        {
            if (Input.GetButtonDown("Submit") && currentSelectedGameObject && currentSelectedGameObject.activeInHierarchy)
            {
                currentSelectedGameObject.GetComponent<UI.Button>()?.onClick.Invoke();
            }
        }
    }
}
