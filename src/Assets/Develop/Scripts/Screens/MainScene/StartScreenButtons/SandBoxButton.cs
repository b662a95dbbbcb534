/*
 * On click, starts the button animation and sound, then loads the sandbox scene one second later;
 * clicks are ignored during a scene fade or while the animation already runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
public class SandBoxButton : MonoBehaviour {
    public Animator anim;

    private IEnumerator coButtonAnimation() {
        anim.enabled = true;
        SoundManager.SandboxButton();
        yield return new WaitForSeconds(1);
        SceneManager.LoadScene("SanboxModeScene");
        GameManager.curLevelsPack = null;
    }

    void OnMouseDown() {
        if (!FadeScene.instance.isFade && !anim.enabled)
            StartCoroutine(coButtonAnimation());
    }
}
