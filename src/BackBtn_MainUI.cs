/*
 * On enable, registers this object's Button as the controller's current back button.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackBtn_MainUI : MonoBehaviour
{
    private void OnEnable() {
        GameController.Instance.currentBack = GetComponent<Button>();
    }
}
