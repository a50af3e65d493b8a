/*
 * Shows a loading screen while a scene loads in the background, counting a percentage up one point
 * per frame toward the real progress. Scene activation is held back until the counter reaches 100,
 * and then the screen is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using DG.Tweening;


public class UIProgress:Singleton<UIProgress>
{
    public GameObject main;
    public Text num;
    public Text dot;

    private string dotString="...";


    private void Start()
    {

    }

    public void LoadScene(string sceneName) { 
        StartCoroutine(Load(sceneName));
    }

    IEnumerator Load(string sceneName)
    {
        main.SetActive(true);
        SetProgress(0);
        // The dots retype themselves every 2 s in a loop until DOKill stops them.
        dot.DOText(dotString, 2f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);

        yield return new WaitForEndOfFrame();

        


        AsyncOperation op= SceneManager.LoadSceneAsync(sceneName);


        int toProgress = 100;
        int displayProgress = 0;


        // With activation off, Unity holds progress at 0.9 until allowSceneActivation is set, so
        // this loop exits at 0.9 rather than 1.
        op.allowSceneActivation = false;
        while (op.progress < 0.9f) {

            toProgress = (int)(op.progress*100);
            // The display moves one point per frame. For example, progress 0.45 sets the target to
            // 45, and the display climbs to it over the next frames.
            while (displayProgress < toProgress)
            {
                displayProgress++;
                SetProgress(displayProgress);
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForEndOfFrame();
        }

        toProgress = 100;

        while (displayProgress < toProgress)
        {
            displayProgress++;
            SetProgress(displayProgress);
            yield return new WaitForEndOfFrame();
        }

        op.allowSceneActivation = true;
        dot.DOKill();
        main.SetActive(false);
    }

    public void SetProgress(int value) {
        num.text = value + "%";
    }

}
