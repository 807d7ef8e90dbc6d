/*
 * Declares one static method whose body is empty, so calling it changes nothing.
 */
using UnityEngine;

public class TempTools {

    static public void SortChildrenByName()
    {
    }
}
