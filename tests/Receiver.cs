using System.Collections.Generic;
using UnityEngine;

/// <summary>A screen's stand-in for the tests: records the methods the UI calls on it by name.</summary>
public class Receiver : MonoBehaviour
{
    public List<string> calls = new List<string>();

    void OnYes() { calls.Add("yes"); }
    void OnNo() { calls.Add("no"); }
    void OnQueued() { calls.Add("queued"); }
    void OnName(string value) { calls.Add("name " + value); }
}
