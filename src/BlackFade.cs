/*
 * Fades an Image to opaque and then back to transparent, each half taking Duration seconds of
 * unscaled time, so it keeps running when timeScale is zero. The Image is fetched in Start, so
 * DoFade works only after that.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class BlackFade : Singleton<BlackFade> {

    Image _image;

    void Start()
    {
        _image = GetComponent<Image>();
    }

    public void DoFade(float Duration)
    {
        StartCoroutine(DoBlackFade(Duration));
    }


    IEnumerator DoBlackFade(float Duration)
    {
        float counter = 0f;
        //Turn To Black:
        while (counter < Duration)
        {
            counter += Time.unscaledDeltaTime;
            // Lerping from the current alpha eases the change, and when counter reaches Duration
            // the factor is 1, so alpha ends exactly at 1.
            float alpha = Mathf.Lerp(_image.color.a, 1, counter / Duration);
            _image.color = new Color(_image.color.r,_image.color.g,_image.color.b, alpha);
            yield return null;
        }

        counter = 0f;
        //Turn to Transparent:

        while (counter < Duration)
        {
            counter += Time.unscaledDeltaTime;
            float alpha = Mathf.Lerp(_image.color.a, 0, counter / Duration);
            _image.color = new Color(_image.color.r, _image.color.g, _image.color.b, alpha);
            yield return null;
        }

    }

}
