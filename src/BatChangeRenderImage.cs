/*
 * Swaps the bat at the wrist for a fresh copy of the saved selected bat, placed at zero local
 * offset and rotation.
 */
using UnityEngine;

public class BatChangeRenderImage : MonoBehaviour
{
    public GameObject currentBat;
    public Transform wrist;
    private void Start()
    {
        ChangeBatModel();
    }

    public void ChangeBatModel()
    {
        Helper.SafeDestroy(currentBat);
        var batPrefab = TeltaNex.Batsman.Instance.batPrefabs[TeltaNex.Data.Instance.sessionData.GetSelectedBat()];
        currentBat = Instantiate(batPrefab, wrist);
        // The copy's first child is removed here, while the batsman's own bat swap keeps it.
        Destroy(currentBat.transform.GetChild(0).gameObject);
        currentBat.transform.localPosition = Vector3.zero;
        currentBat.transform.localRotation = Quaternion.identity;
    }
}
