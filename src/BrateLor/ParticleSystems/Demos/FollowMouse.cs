/*
 * Each frame, eases the object toward the world point under the mouse cursor, set
 * distanceFromCamera units in front of the main camera.
 */
namespace BrateLor.ParticleSystems.Demos
{
	public class FollowMouse : UnityEngine.MonoBehaviour
	{
		public bool ignoreTimeScale;

		public float speed = 8.0f;
		public float distanceFromCamera = 5.0f;

		void Awake()
		{
		}

		void Start()
		{
		}

		void Update()
		{
			UnityEngine.Vector3 mouse = UnityEngine.Input.mousePosition;
			mouse.z = distanceFromCamera;

			UnityEngine.Vector3 position = UnityEngine.Camera.main.ScreenToWorldPoint(mouse);

			float deltaTime = !ignoreTimeScale ? UnityEngine.Time.deltaTime : UnityEngine.Time.unscaledDeltaTime;
			UnityEngine.Vector3 lerp;

			// The factor 1 - exp(-speed * deltaTime) keeps the easing rate independent of frame
			// rate; for example, speed 8 and deltaTime 0.016 close about 12% of the remaining gap
			// in that frame.
			lerp = UnityEngine.Vector3.Lerp(transform.position, position, 1 - UnityEngine.Mathf.Exp(-speed * deltaTime));

			transform.position = lerp;
		}

		void LateUpdate()
		{
		}
	}
}
