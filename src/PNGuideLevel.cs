/*
 * Declares a MonoBehaviour component class that has no members of its own.
 */
using UnityEngine;
using Utility;
using Excel2Json;

public class PNGuideLevel : MonoBehaviour
{
}
