/*
 * Fades a full-screen black Image in and out with coroutines, updating UIManager's fade state so
 * other code can see which phase is running. A fade-in raises alpha from 0 to 1 over the given
 * seconds and leaves the object active and black. A fade-out lowers alpha back to 0, then
 * deactivates the object. The combined call chains both, with three frames at full black between
 * them.
 */
using System.Collections; 
using System.Collections.Generic; 
using UnityEngine; 
using UnityEngine.UI; 
using UnityEngine.Events; 
public class FadeInOut : MonoBehaviour 
{ 
  public Image img_fade; 

        public void ShowFadeInOut(float fadetime, UnityAction onCompleteFadeIn, UnityAction onCompleteFadeOut)
        {
            gameObject.SetActive(true);
            StartCoroutine(PlayFadeInOut(fadetime, onCompleteFadeIn, onCompleteFadeOut));
        }

        private IEnumerator PlayFadeInOut(float fadetime, UnityAction onCompleteFadeIn, UnityAction onCompleteFadeOut)
        {
            yield return StartCoroutine(FadeIn(fadetime, onCompleteFadeIn));
            
            yield return null;
            yield return null;
            yield return null;

            yield return StartCoroutine(FadeOut(fadetime, onCompleteFadeOut));
        }

        public void ShowFadeIn(float fadetime, UnityAction onCompleteFadeIn = null)
        {
            gameObject.SetActive(true);
            StartCoroutine(FadeIn(fadetime, onCompleteFadeIn));
        }

        private IEnumerator FadeIn(float fadetime, UnityAction onCompleteFadeIn)
        {
            UIManager.Instance.m_fade_type = UIManager.FADE_TYPE.FADE_IN;
            float time = 0f;
            while (time < 1f)
            {
                // Dividing frame time by fadetime makes the fade last fadetime seconds: at 60 fps
                // and fadetime 0.5, alpha rises about 0.033 per frame, taking about 30 frames.
                time += (Time.deltaTime / fadetime);
                img_fade.color = new Color(0f, 0f, 0f, time);
                yield return null;
            }
            img_fade.color = Color.black;
            if (onCompleteFadeIn != null)
                onCompleteFadeIn();
        }

        public void ShowFadeOut(float fadetime, UnityAction onCompleteFadeOut = null)
        {
            // Does not activate the object, so it must still be active from a fade-in, because
            // Unity cannot start a coroutine on an inactive object.
            StartCoroutine(FadeOut(fadetime, onCompleteFadeOut));
        }

        private IEnumerator FadeOut(float fadetime, UnityAction onCompleteFadeOut)
        {
            UIManager.Instance.m_fade_type = UIManager.FADE_TYPE.FADE_OUT;
            float time = 1f;
            while (time > 0f)
            {
                time -= (Time.deltaTime / fadetime);
                img_fade.color = new Color(0f, 0f, 0f, time);
                yield return null;
            }
            // The callback runs before the state returns to NONE and the object hides.
            if (onCompleteFadeOut != null)
                onCompleteFadeOut();
            UIManager.Instance.m_fade_type = UIManager.FADE_TYPE.NONE;
            gameObject.SetActive(false);
        }
 
} 
