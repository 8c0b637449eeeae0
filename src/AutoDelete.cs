using UnityEngine;

public class AutoDelete : MonoBehaviour
{
    public float fTime;

    // Update is called once per frame
    private void Update()
    {
        // A zero or negative starting time destroys the object on its first Update.
        fTime = Mathf.Max(0f, fTime - Time.deltaTime);
        if (fTime == 0f)
        {
            Destroy(gameObject);
        }
    }
}
