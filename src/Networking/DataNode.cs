/*
 * Declares a class that has empty Start and Update methods and holds no state.
 */
using UnityEngine;

public class DataNode
{
    void Start()
    {

    }

    void Update()
    {

    }
}
