/*
 * Abstract MonoBehaviour base class from which Story derives.
 */
using UnityEngine;

public abstract class BanditsBehaviour : MonoBehaviour 
{
    protected BanditsBehaviour()
    {
    }
}
