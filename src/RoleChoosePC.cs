/*
 * Exposes one Button field and holds no behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class RoleChoosePC : MonoBehaviour
{
    public Button btn;
}
