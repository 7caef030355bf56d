// Stand-in for Unity's Component and Behaviour (UnityEngine), see README.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go = Engine.constructing;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		internal override string GetName() { return go == null ? base.GetName() : go.name; }
		internal override void SetName(string value) { if (go == null) base.SetName(value); else go.name = value; }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
	}

	// enabled gates Update and friends (not SendMessage); switching it on an active object sends OnEnable/OnDisable.
	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		internal bool Live { get { return m_enabled && !destroyed && go.activeInHierarchy; } }

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && mb.awake && !destroyed && go != null && go.activeInHierarchy)
					Engine.Message(mb, value ? mb.msgs.OnEnable : mb.msgs.OnDisable);
			}
		}
	}
}
