/*
 * An empty Unity component with no fields, methods or behaviour of its own.
 */
using UnityEngine;

namespace JallaRa
{
    public class BusinessProgresser : MonoBehaviour
    {
    }
}
