/*
 * Declares an internal class NativeCommon with no members or behaviour.
 */
using UnityEngine;

class NativeCommon
{

}
