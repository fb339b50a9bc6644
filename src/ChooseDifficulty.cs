/*
 * Button hook that sends its Inspector-set difficulty to GameController.ChooseDifficulty.
 */
using UnityEngine;

public class ChooseDifficulty : MonoBehaviour
{
    public int difficulty;
    public void chooseDifficulty()
    {
        GameController.Instance.ChooseDifficulty(difficulty);
    }
}
