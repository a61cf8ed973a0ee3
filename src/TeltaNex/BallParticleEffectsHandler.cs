/*
 * Owns the ball's hit particles, the bounce and flash spawns, and the trail renderer. A state
 * change into Gameplay plays the effect matching Batsman's current shot, and DisableBallEffects
 * stops it again. BetterHitIndex picks which child of TrailsContainer is the active better-hit
 * trail, and the same index selects the burst in BurstEffectsContainer, so both containers need
 * matching child order.
 */
using EasyButtons;
using UnityEngine;

namespace TeltaNex
{
    public class BallParticleEffectsHandler : MonoBehaviour
    {
        public Transform TrailsContainer;
        public Transform BurstEffectsContainer;

        [Header("ParticleSystems Prefabs")]
        public ParticleSystem BallBounce;
        public ParticleSystem BatFlash;

        [Header("ParticleSystems")]
        public ParticleSystem DiamondCollect;
        public ParticleSystem PerfectHitEffect;
        public ParticleSystem CurrentBetterHitEffect;
        public ParticleSystem RegularHitEffect;

        [Header("Ball Trail Renderer")]
        public TrailRenderer BallTrail;

        [Header("Ball Trail Colors")]
        public Color[] BallTrailColors;

        #region GameRelated
        /// <summary>
        /// Set by any EnableAppropriateParticleEffect call, even for a shot with no case, and lets
        /// DisableBallEffects skip stopping when nothing was started.
        /// </summary>
        bool isEffectOn = false;

        int _betterHitIndex;
        public int BetterHitIndex
        {
            get
            {
                return _betterHitIndex;
            }
            set
            {
                // Deactivates every trail child, then activates and caches the one at the index;
                // with three children, 1 leaves children 0 and 2 off. An index past the child
                // count throws from GetChild.
                _betterHitIndex = value;
                for (int i = 0; i < TrailsContainer.childCount; i++)
                {

                    TrailsContainer.GetChild(i).gameObject.SetActive(false);

                }
                TrailsContainer.GetChild(_betterHitIndex).gameObject.SetActive(true);
                CurrentBetterHitEffect = TrailsContainer.GetChild(_betterHitIndex).GetComponent<ParticleSystem>();
            }
        }

        #endregion GameRelated

        #region Monobehaviour API
        private void OnEnable()
        {
            // Subscribed in OnEnable and removed in OnDisable, so a disabled handler plays nothing.
            GameEvents.OnStateChanged += OnGameStateChanged;
        }

        private void OnDisable()
        {
            GameEvents.OnStateChanged -= OnGameStateChanged;
        }

        private void Start()
        {
            // Default trail index, which BatEffects.Start may overwrite.
            BetterHitIndex = 1;
        }

        private void OnGameStateChanged()
        {
            if (Data.Instance.sessionData.CurrentState() == GameState.GameOver)
            {
            }
            else if (Data.Instance.sessionData.CurrentState() == GameState.Gameplay)
            {
                EnableAppropriateParticleEffect(Batsman.Instance.currentShot);
            }

        }
        #endregion Monobehaviour API
        /// <summary>
        /// Good plays the regular effect, Better plays the selected trail effect, and Perfect plays
        /// the trail plus the perfect effect.
        /// </summary>
        public void EnableAppropriateParticleEffect(Shot _shot)
        {
            isEffectOn = true;
            switch (_shot)
            {
                case Shot.Good:
                    RegularHitEffect.Play();
                    break;
                case Shot.Better:
                    CurrentBetterHitEffect.Play();
                    break;
                case Shot.Perfect:
                    CurrentBetterHitEffect.Play();
                    PerfectHitEffect.Play();
                    break;
            }
        }

        public void DisablePerfectHitEffects()
        {
            PerfectHitEffect.Stop();
            CurrentBetterHitEffect.Stop();
        }

        public void DisableBetterHitEffects()
        {
            CurrentBetterHitEffect.Stop();
        }

        public void DisableTRegularHitEffects()
        {
            RegularHitEffect.Stop();
        }

        /// <summary>
        /// Stopping the perfect effects also stops the current better-hit trail, so all three hit
        /// effects end here.
        /// </summary>
        public void DisableBallEffects()
        {
            if (isEffectOn)
            {
                DisablePerfectHitEffects();
                DisableTRegularHitEffects();
                isEffectOn = false;
            }
        }

        public void PlayBounceEffect()
        {
            // Spawned 0.2 below the ball, turned 90 degrees about x, and destroyed after 2
            // seconds; the flash below lasts 4.
            Destroy(Instantiate(BallBounce, new Vector3(BallScript.Instance.transform.position.x, BallScript.Instance.transform.position.y - 0.2f, BallScript.Instance.transform.position.z), Quaternion.Euler(90, 0, 0)).gameObject, 2);
        }

        public void PlayHitFlashEffect()
        {
            Destroy(Instantiate(BatFlash, BallScript.Instance.transform.position, Quaternion.identity).gameObject, 4);
        }

        public void EnablaTrail()
        {
            BallTrail.enabled = true;
        }

        public void DisableTrail()
        {
            BallTrail.enabled = false;
        }

        public void SetTrailColor(int index)
        {
            // The index must lie within BallTrailColors or the lookup throws.
            BallTrail.material.color = BallTrailColors[index];
        }

        public void PlayFirstPerfectBounceBurst()
        {
            // The burst is activated and played but never deactivated in this class.
            BurstEffectsContainer.GetChild(BetterHitIndex).gameObject.SetActive(true);
            BurstEffectsContainer.GetChild(BetterHitIndex).GetComponent<ParticleSystem>().Play();
        }
    }
}
