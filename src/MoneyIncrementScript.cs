/*
 * Adds 1,000,000 to the session's total cash each time AddMoney is called.
 */
using UnityEngine;
using TeltaNex;

public class MoneyIncrementScript : MonoBehaviour
{
    public void AddMoney()
    {
        Singleton<Data>.Instance.sessionData.AddTotalCash(1000000);
    }
}
