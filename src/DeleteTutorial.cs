/*
 * On Start, destroys this object when ThirdTutorialOn is 1 and otherwise only deactivates it.
 */
using UnityEngine;

public class DeleteTutorial : MonoBehaviour
{
    void Start()
    {
       
        if (PlayerPrefs.GetInt("ThirdTutorialOn") == 1)
        {
            DestroyObject(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
           
    }
}
