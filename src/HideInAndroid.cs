using UnityEngine;

public class HideInAndroid : MonoBehaviour
{
    [SerializeField]
    private bool willDestroy = true;

    private void Awake()
    {
#if UNITY_ANDROID
        if (willDestroy)
        {
            Destroy(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
#endif
    }
}
