/*
 * An empty Unity component: it declares no fields, methods or behaviour of its own.
 */
using UnityEngine;

namespace JallaRa
{
    public class BusinessInterface : MonoBehaviour
    {
    }
}
