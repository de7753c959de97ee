/*
 * Sets a title label's text, then loads the named scene through Unity's scene manager.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Renrevel
{
    public class SceneManager : SinglePersistentInstance
    {
        [SerializeField]
        private Text titleLabel;

        public void LoadScene(string scene, string title)
        {
            titleLabel.text = title;
            UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        }
    }
}
