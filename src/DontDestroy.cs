using UnityEngine;

public class DontDestroy : MonoBehaviour
{
    public static DontDestroy instance;

    // Start is called before the first frame update
    void Start()
    {
        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            // A second copy found after a scene reload removes itself, so only the first survives
            // across loads.
            Destroy(this.gameObject);
            return;
        }
        
    }

    
}
