/*
 * Each enable moves this object last among its siblings, so it draws on top.
 */
using UnityEngine;

public class BtnOrderFix : MonoBehaviour
{
    void OnEnable()
    {
        transform.SetAsLastSibling();
    }
}
