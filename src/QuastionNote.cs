/*
 * A scroll cell component whose index callback leaves the cell as it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuastionNote : MonoBehaviour
{
    public void ScrollCellIndex(int idx)
    {
    }
}
