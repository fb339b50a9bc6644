using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TwoDLaserPack
{
    /// <summary>
    /// DemoSceneNavigation
    /// This script is a helper to navigate thru Scenes after the next "Next Demo" button is pressed.
    /// </summary>
    public class DemoSceneNavigation : MonoBehaviour
    {
        // -------------------------
        // Variables

        public Button buttonNextDemo;

        // -------------------------
        // Unity Functions

        private void Start()
        {
            // The Next Demo Button is handled here:
            buttonNextDemo.onClick.AddListener(OnButtonNextDemoClick);

        }//end Start()

        // -------------------------
        // Functions

        /// <summary>
        /// Loads the Scene with a higher buildIndex if a "Next Demo" Button is clicked. If last Scene is played, it will reload the first Scene.
        /// </summary>
        private void OnButtonNextDemoClick()
        {
            int nCurrentSceneIndex = SceneManager.GetActiveScene().buildIndex;
            // Build indices run 0..N-1 and the last one wraps to 0. With 3 scenes the order is 0,
            // 1, 2, 0.
            if (nCurrentSceneIndex < (SceneManager.sceneCountInBuildSettings - 1))
            {
                // Load next Scene
                SceneManager.LoadScene(nCurrentSceneIndex + 1);
            }
            else
            {
                // There is no next Scene anymore, so load the first Scene with buildIndex = 0
                SceneManager.LoadScene(0);
            }
        }//end OnButtonNextDemoClick()

        private void Update()
        {


        }//end Update()


    }//end DemoSceneNavigation

}//end namespace
