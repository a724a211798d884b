using UnityEngine;

public class PoolObject : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Disable()
    {
        // Hands this GameObject back to SimplePool for reuse instead of destroying it.
        SimplePool.Despawn(this.gameObject);
    }
}
