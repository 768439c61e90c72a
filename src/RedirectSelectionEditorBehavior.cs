/*
 * Declares an empty MonoBehaviour marked to run in edit mode, with no members of its own.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RedirectSelectionEditorBehavior : MonoBehaviour
{
}
