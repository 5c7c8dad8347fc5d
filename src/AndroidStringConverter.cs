/*
 * Replaces each Android-style %d placeholder, left to right, with a numbered format item: {0},
 * then {1}, and so on, once per entry in value.
 */
using System.Text.RegularExpressions;

public class AndroidStringConverter : StringConverter {
    public AndroidStringConverter() {
    }

    public string Converter(int[] value, string text) {
        string newString = text;

        for (int i = 0; i < value.Length; i++) {
            newString = new Regex("%d").Replace(newString, "{" + i + "}", 1);
        }

        return newString;
    }
}
