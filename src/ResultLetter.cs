/*
 * One on-screen letter of a result word: sets its character and optionally shows a strike line.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultLetter : MonoBehaviour
{
    [SerializeField] private Text _letter;
    [SerializeField] private Image _underscore;
    [SerializeField] private Image _strikedLine;

    public void SetLetter(string letter)
    {
        _letter.text = letter;
    }

    public void SetStriked(bool striked)
    {
        // The strike line is optional on the prefab, so a missing one is skipped.
        if (_strikedLine != null)
        {
            _strikedLine.gameObject.SetActive(striked);
        }
    }
}
