/*
 * Shows and hides tutorial objects by index. OnEnable points the active set at the phone array, so
 * Show, Hide and HideAll work only after it has run. Indexes must be within that array.
 */
using UnityEngine;


public class TutorialManager : MonoBehaviour {

    [SerializeField]
    private GameObject[] tutorialObjectsPhone;
    [SerializeField]
    private GameObject[] tutorialObjectsWeb;

    private GameObject[] tutorialObjects;


    private void OnEnable()
    {
            ResetTweens();
            tutorialObjects = tutorialObjectsPhone;
    }

    public void ResetTweens()
    {
    }

    public void Show(int index)
    {
        tutorialObjects[index].SetActive(true);
    }

    public void Hide(int index)
    {
        tutorialObjects[index].SetActive(false);
    }

    public void HideAll()
    {
        for (int i = 0; i < tutorialObjects.Length; i++)
        {
            tutorialObjects[i].SetActive(false);
        }
    }
}
