using UnityEngine;

public class GameObjectRootScaleFix : MonoBehaviour
{
    private void Awake()
    {
        // The root is halved in X and Y only on the HVSWGL2 screen model; Z keeps 0 from the
        // two-argument Vector3.
        if(DeviceScreenModel.screenModel == DeviceScreenModel.ScreenModel.HVSWGL2)
        {
            gameObject.transform.localScale = new Vector3(0.5f, 0.5f);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
