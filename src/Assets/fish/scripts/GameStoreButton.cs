/*
 * Forwards each click to target as a doClick message carrying index.
 */
using UnityEngine;

public class GameStoreButton : MonoBehaviour {

    public GameObject target;

    public int index;


    public void OnClick() {
     
        target.SendMessage("doClick", index);

    }

}
