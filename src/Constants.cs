/*
 * Defines stage progress states and the social sign-in types: guest, Google, Apple.
 */
using UnityEngine;

public enum StageState
{
    NoPlay,
    Play,
    Clear
};

public enum ESocialType
{
    Guest,
    Google,

    Apple
}
