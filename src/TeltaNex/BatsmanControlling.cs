/*
 * Drives the batsman's animator and bat. DoShot writes the current shot into the hitvalue
 * parameter after a delay. DoEntry slides the batsman onto Batsman.Instance's position over 2 time
 * units, sets GoToIdle, then schedules the Ready state. ChangeBatModel swaps in the selected bat.
 */
using EasyButtons;
using System.Collections;
using UnityEngine;

namespace TeltaNex
{
    public class BatsmanControlling : MonoBehaviour
    {
        public Animator animator;
        public Transform wrist;
        public Coroutine shotRoutine;
        public float[] shotDelay;
        public GameObject currentBat;

        private void Awake()
        {
            animator = GetComponent<Animator>();
        }

        private void Start()
        {
            ChangeBatModel();
        }

        public void DoShot(float delay)
        {
            shotRoutine = Helper.Execute(this, () =>
            {
                // The shot enum is cast to int, so animator transitions depend on its numeric
                // order.
                animator.SetInteger("hitvalue", (int)Batsman.Instance.currentShot);
            }, delay);
        }

        private void OnDisable()
        {
            // Stops coroutines this component started, such as an entry slide in progress.
            StopAllCoroutines();
        }

        public void DoEntry()
        {
            StartCoroutine(MakeEntry());
        }

        private IEnumerator MakeEntry()
        {
            float elapsedTime = 0;
            float duration = 2f;

            Vector3 initialPos = transform.position;

            while (elapsedTime < duration)
            {
                // The target is read every frame, and the loop exits before t reaches 1 with no
                // final snap after it.
                transform.position = Vector3.Lerp(initialPos, Batsman.Instance.transform.position, elapsedTime / duration);
                elapsedTime += Time.deltaTime;
                yield return null;
            }
            yield return null;
            animator.SetBool("GoToIdle", true);

            Helper.Execute(this, () =>
            {
                Data.Instance.sessionData.ChangeState(GameState.Ready);
            }, 0.5f);
        }

        [Button(ButtonMode.AlwaysEnabled)]
        public void ChangeBatModel()
        {
            Helper.SafeDestroy(currentBat);
            var batPrefab = Batsman.Instance.batPrefabs[Data.Instance.sessionData.GetSelectedBat()];
            currentBat = Instantiate(batPrefab, wrist);
            currentBat.transform.localPosition = Vector3.zero;
            currentBat.transform.localRotation = Quaternion.identity;
        }
    }
}
