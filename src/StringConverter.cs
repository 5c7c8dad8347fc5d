/*
 * Declares one method that maps an int array and a string to a string.
 */
using UnityEngine;

public interface StringConverter
{
    string Converter(int[] values, string text);
}
