/*
 * Plays feedback when a shot is hit: a Perfect shot starts a three-second slow motion and hands a
 * camera shake to Helper.Execute with 1.7, while other shots do nothing.
 */
using System.Collections;
using UnityEngine;

namespace TeltaNex
{
    public class ShotEffectManager : Singleton<ShotEffectManager>
    {

        public Transform CameraObject;

        private void OnEnable()
        {
            GameEvents.OnShotHit += ShotHit;
        }

        private void OnDisable()
        {
            GameEvents.OnShotHit -= ShotHit;
        }
        private void ShotHit(Shot shotType)
        {
            Debug.Log(shotType.ToString());
            switch (shotType)
            {
                case Shot.Perfect:
                    PlaySlowMo(3);
                    Helper.Execute(this, () =>
                    {
                        StartCoroutine(Helper.Shake(CameraObject, 1f, .3f, Helper.Axis.XY, true));
                    }, 1.7f);
                    break;
                case Shot.Better:
                    break;
                case Shot.Good:
                    break;
            }
        }
        public void PlaySlowMo(float Duration) {
            StartCoroutine(PlayInSlowMotion(Duration));
        }
        /// <summary>
        /// Runs on unscaled time so the slowdown does not stretch its own timing: for 3 it waits
        /// 1.5 s, eases toward 0.2 over 0.75 s, holds 1.5 s, then eases back over 0.75 s.
        /// </summary>
        public IEnumerator PlayInSlowMotion(float Duration)
        {
            yield return new WaitForSecondsRealtime(Duration/2);
            float Counter = 0f;

            while (Counter < Duration / 4)
            {
                Counter += Time.unscaledDeltaTime;
                // Counter is added before the Lerp, so the last step has t at least 1 and the
                // clamping Lerp lands exactly on the target.
                Time.timeScale = Mathf.Lerp(Time.timeScale, 0.2f, Counter / (Duration / 4));
                yield return null;
            }

            yield return new WaitForSecondsRealtime(Duration/2);

            Counter = 0f;
            while (Counter < Duration / 4)
            {
                Counter += Time.unscaledDeltaTime;
                Time.timeScale = Mathf.Lerp(Time.timeScale, 1f, Counter / (Duration / 4));
                yield return null;
            }
        }
    }
}
