/*
 * Button hook that sends its Inspector-set mode to GameController.ChoseGameMode.
 */
using UnityEngine;

public class ChooseGameMode : MonoBehaviour
{
    public GameMode mode;
    public void choose()
    {
        GameController.Instance.ChoseGameMode(mode);
    }
}
