/*
 * A MonoBehaviour whose only hook, Start, has an empty body.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography;

public class MainControl : MonoBehaviour
{
    void Start()
    {

    }
}
