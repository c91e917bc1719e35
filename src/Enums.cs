/*
 * Declares the app's shared enumerations beside an empty Enums class. Fields left unassigned take
 * each enum's first member, so AppState.currentTimeDifficulty starts as Normal.
 */
using UnityEngine;

public class Enums {

}

public enum TimeDifficulty { Normal, Challenge, Expert }
public enum ModulesDifficulty { Begginer, Normal, Challenge, Expert }
public enum ModuleDifficultyFlag { None, Begginer, Normal, Expert }
public enum VersionState { FreeNoReview, FreeWithReview, FullUnlocked }
public enum TransactionStateType { Succesful, Failed, Restored, Deferred }
public enum ArrowDirection { North, South }
public enum GestureDirection { Up, Down, Left, Right }
public enum DecypherMode { UseRootKey, UseTextValue }
public enum ButtonType { Standard }
public enum ScreenType { FullHD, FourByThree, iPhoneX, Other }
