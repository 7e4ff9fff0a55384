using UnityEngine;

/// <summary>
/// Start and Update are empty, so attaching this adds no behavior.
/// </summary>
public class Player_Mouse_Action : MonoBehaviour
{

    void Start()
    {

    }

    // Update is called once per frame
    void Update ()
    {
    }
}
