/*
 * Swings this object's rotation about y between -pingPongAngle and +pingPongAngle while the
 * session is Ready, and publishes the result as DirectionValue. Each half-swing lerps from the
 * rotation where the previous half ended toward the opposite end, eased by curve, over
 * valueMultiplier in fixed steps of 0.02. That length is 2 while a ZoneSlow special power is held
 * and 0.95 otherwise. A tutorial flag pins the yaw instead. The file also pulses the arrow's scale
 * on selection and shows one randomly chosen section sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TeltaNex
{
    public class SpeedometerHandler : Singleton<SpeedometerHandler>
    {
        public float pingPongAngle;
        [HideInInspector]
        public float MeterValue;
        /// <summary>
        /// The quaternion's y component times DirectionMultiplier, not an angle. For a pure yaw θ
        /// it is sin(θ/2): 30° gives about 0.259 before scaling.
        /// </summary>
        public float DirectionValue;
        public Quaternion initialRotation;
        public AnimationCurve curve;
        float tempRotation;
        public float rotateSpeed = 50f;
        public float Value = 1.0f;
        /// <summary>
        /// Progress through the current half-swing, advanced by a fixed 0.02 on each FixedUpdate
        /// rather than by Time.fixedDeltaTime.
        /// </summary>
        float elapsedTime = 0.0f;
        bool forward = false;
        public float DirectionMultiplier;
        public Transform arrowObject;
        public float valueMultiplier = 3;
        Quaternion original;
        float bowledZoneTimer;
        int randomSection;
        public GameObject[] sectionSprites;
        public SliderSection[] sliderSections;
        /// <summary>
        /// Section indexes the random pick can choose; 4 is not among them, and sectionSprites
        /// needs at least nine entries for index 8.
        /// </summary>
        int[] randoms = new int[] { 0, 1, 2, 3, 5, 6, 7, 8 };
        public void DoArrowEffectOnSelect()
        {
            StartCoroutine(DoEffect());
        }

        /// <summary>
        /// Grows the arrow from its current scale to 2 over 0.3 s, waits one frame, then shrinks it
        /// from 2 toward 1 over 2 s.
        /// </summary>
        IEnumerator DoEffect()
        {

            // Its own elapsedTime, so the effect leaves the swing's progress in FixedUpdate alone.
            float elapsedTime = 0f;
            float timer = 0.3f;
            Vector3 intial_Scale = arrowObject.transform.localScale;
           
            while (elapsedTime < timer)
            {
                arrowObject.transform.localScale = Vector3.Lerp(intial_Scale, new Vector3(2, 2, 2), elapsedTime / timer);
                elapsedTime += Time.deltaTime;
                yield return null;
            }
            yield return null;
            elapsedTime = 0f;
            timer = 2f;
            while (elapsedTime < timer)
            {
                arrowObject.transform.localScale = Vector3.Lerp(new Vector3(2, 2, 2), Vector3.one, elapsedTime / timer);
                elapsedTime += Time.deltaTime;
                yield return null;
            }
        }


        void OnEnable()
        {

            GameEvents.OnStateChanged += OnStateChanged;
        }

        void OnDisable()
        {
            GameEvents.OnStateChanged -= OnStateChanged;

        }

        public void OnStateChanged()
        {
            GameState state = Singleton<Data>.Instance.sessionData.CurrentState();

            switch (state)
            {
                case GameState.Ready:
                    break;
                case GameState.Bowling:
                    break;
            }

        }

        void Start()
        {

            // original is the start of the first half-swing; after that, each completed half
            // stores its end rotation there.
            initialRotation = transform.rotation;
            original = transform.rotation;
        }

        void FixedUpdate()
        {
            if (Singleton<Data>.Instance.sessionData.CurrentState() == GameState.Ready)
            {
                // Returning early leaves elapsedTime and the direction as they are, so the swing
                // resumes where it stopped once the flag clears.
                if (Singleton<TutorialsHandler>.Instance.fixArrowForPerfect)
                {
                    // x and z are kept and only yaw is set to 0.
                    transform.rotation = Quaternion.Euler(transform.eulerAngles.x, 0, transform.eulerAngles.z);
                    DirectionValue = transform.rotation.y * DirectionMultiplier;
                    return;
                }




                // Overwrites the public valueMultiplier on every step. With 0.02 added per step, a
                // half-swing takes 100 steps with ZoneSlow and about 48 without, which at Unity's
                // default 0.02 s fixed step is 2 s or about 0.96 s.
                if (Singleton<TeltaNex.Data>.Instance.sessionData.GetSpecialPower(SpecialPowerType.ZoneSlow)>0)
                {
                    valueMultiplier = 2;
                    if (forward)
                    {
                        if (elapsedTime < valueMultiplier)
                        {
                            // curve maps progress from 0 to 1 to the blend. When a half ends, the
                            // reached rotation becomes the next start, the direction flips and
                            // elapsedTime restarts.
                            transform.rotation = Quaternion.Lerp(original, Quaternion.Euler(0, pingPongAngle, 0), curve.Evaluate(elapsedTime / valueMultiplier));
                            elapsedTime += 0.02f;
                        }
                        else
                        {
                            initialRotation = transform.rotation;
                            forward = false;
                            elapsedTime = 0;
                            original = transform.rotation;
                        }
                    }
                    else
                    {
                        if (elapsedTime < valueMultiplier)
                        {
                            transform.rotation = Quaternion.Lerp(original, Quaternion.Euler(0, -pingPongAngle, 0), curve.Evaluate(elapsedTime / valueMultiplier));
                            elapsedTime += 0.02f;
                        }
                        else
                        {
                            initialRotation = transform.rotation;
                            forward = true;
                            original = transform.rotation;
                            elapsedTime = 0;
                        }
                    }
                }
                else
                {
                    valueMultiplier = 0.95f;
                    if (forward)
                    {
                        if (elapsedTime < valueMultiplier)
                        {
                            transform.rotation = Quaternion.Lerp(original, Quaternion.Euler(0, pingPongAngle, 0), curve.Evaluate(elapsedTime / valueMultiplier));
                            elapsedTime += 0.02f;
                        }
                        else
                        {
                            initialRotation = transform.rotation;
                            forward = false;
                            elapsedTime = 0;
                            original = transform.rotation;
                        }
                    }
                    else
                    {
                        if (elapsedTime < valueMultiplier)
                        {
                            transform.rotation = Quaternion.Lerp(original, Quaternion.Euler(0, -pingPongAngle, 0), curve.Evaluate(elapsedTime / valueMultiplier));
                            elapsedTime += 0.02f;
                        }
                        else
                        {
                            initialRotation = transform.rotation;
                            forward = true;
                            elapsedTime = 0;
                            original = transform.rotation;
                        }
                    }
                }
                // Written only while Ready, so the last value stays readable after the state
                // changes.
                DirectionValue = transform.rotation.y * DirectionMultiplier;
            }
        }

        public void SetRandomBowledSection()
        {
            // Every sprite is hidden and only the one at the picked index is shown.
            randomSection = Helper.GetRandom<int>(randoms);
            for (int i = 0; i < sectionSprites.Length; i++)
            {
                sectionSprites[i].SetActive(false);
            }
            sectionSprites[randomSection].SetActive(true);

        }

        public bool IsBowled()
        {
            return false;
        }



        /// <summary>
        /// Returns the index of the last section whose range contains val, since later matches
        /// overwrite earlier ones, and 0 when none does, so no match looks the same as section 0.
        /// </summary>
        int GetSection(float val)
        {
            int section = 0;
            for (int i = 0; i < sliderSections.Length; i++)
            {
                if (Helper.IsBetween(val, sliderSections[i].min, sliderSections[i].max))
                    section = i;
                else
                    continue;

            }
            return section;
        }
    }
}
