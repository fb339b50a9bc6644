// Stands in for TwoDLaserPack's LineBasedLaser and SpriteBasedLaser: they only hold whether the laser is on.
using UnityEngine;

namespace TwoDLaserPack
{
    public class LineBasedLaser : MonoBehaviour
    {
        public bool laserActive;

        public void SetLaserState(bool active) => laserActive = active;
    }

    public class SpriteBasedLaser : MonoBehaviour
    {
        public bool laserActive;

        public void SetLaserState(bool active) => laserActive = active;
    }
}
