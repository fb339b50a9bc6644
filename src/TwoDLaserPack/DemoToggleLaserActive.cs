using UnityEngine;

namespace TwoDLaserPack
{
    /// <summary>
    /// DemoToggleLaserActive
    /// A very basic script to deactivate a LaserBase Script for the DemoScene in this asset.
    /// Want to turn ON/OFF the LaserActive, just add this script to the GameObject, where a our LaserBase-Script (either LineBasedLaser or SpriteBasedLaser) is attacehd.
    /// </summary>
    public class DemoToggleLaserActive : MonoBehaviour
    {
        // -------------------------
        // Variables

        public LineBasedLaser lineLaserRef;
        public SpriteBasedLaser spriteLaserRef;


        // -------------------------
        // Unity Functions

        private void Start()
        {

        }//end Start()

        /// <summary>
        /// Unity only sends OnMouseOver while the pointer is over this object's collider, so a
        /// collider is needed for clicks to register.
        /// </summary>
        private void OnMouseOver()
        {
            if (lineLaserRef != null)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // Toggle LaserActive state
                    lineLaserRef.SetLaserState(!lineLaserRef.laserActive);
                }
            }

            // Checked separately from the line laser, so when both references are set one click
            // toggles both.
            if (spriteLaserRef != null)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    // Toggle LaserActive state
                    spriteLaserRef.SetLaserState(!spriteLaserRef.laserActive);
                }
            }

        }//end OnMouseOver()

        private void Update()
        {

        }//end Update()

    }//end DemoToggleLaserActive
}//end namespace
