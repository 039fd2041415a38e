/*
 * Declares an empty MonoBehaviour component with no fields or per-frame logic.
 */
using UnityEngine;

internal class FileLoggerBehaviour : MonoBehaviour
{
}
