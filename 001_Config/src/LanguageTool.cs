/*
 * Declares an empty LanguageTool class with no members.
 */
using UnityEngine;
using LitJson;
using UnityNetwork;

public class LanguageTool
{
}
