/*
 * Fills one leaderboard row with its position, name and points, then downloads the player's
 * picture from its URL and shows it as the row's sprite. The running download is kept in routine,
 * which goes back to null when it finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

namespace TeltaNex
{
    public class LeaderboardItem : MonoBehaviour
    {
        public Text txtSequence;
        public Image UserImage;
        public Text txtPlayerName;
        public Text txtPlayerRank;
        public LeaderboardDataItem Item;
        UnityWebRequest www;
        public Coroutine routine;
        public void SetItem(int Seq, LeaderboardDataItem I)
        {
            Item = I;
            txtSequence.text = Seq.ToString();
            txtPlayerName.text = I.name;
            txtPlayerRank.text = I.point.ToString();
            routine = StartCoroutine(DownloadTexture(I.picture));
        }
        IEnumerator DownloadTexture(string image_url)
        {
           www = UnityWebRequestTexture.GetTexture(image_url);
            yield return www.SendWebRequest();
            while (!www.isDone)
            {
                yield return www;
            }
            if (string.IsNullOrEmpty(www.error))
            {
                Texture2D myTexture = DownloadHandlerTexture.GetContent(www);
                // The sprite covers the whole texture with a centred pivot. A failed download only
                // logs the error and leaves the previous image in place.
                UserImage.sprite = Sprite.Create(myTexture, new Rect(0.0f, 0.0f, myTexture.width, myTexture.height), new Vector2(0.5f, 0.5f));
            }
            else
            {
                Debug.Log(www.error);
            }
            www.Dispose();
            routine = null;
        }
        private void OnDestroy()
        {
            StopCoroutine("DownloadTexture");
        }
    }
}
