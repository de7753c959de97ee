/*
 * Score table row that copies already formatted rank, name and score strings into its three Text
 * labels; it does no formatting or parsing itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Renrevel
{
    public class UIScoreListing : MonoBehaviour {

        [SerializeField]
        private Text rank;

        [SerializeField]
        private Text username;

        [SerializeField]
        private Text score;

        public void SetInfo(string rank, string username, string score)
        {
            this.rank.text = rank;
            this.username.text = username;
            this.score.text = score;
        }
    }
}
