using UnityEngine;

//--------------------
public class MadlenCharacter : Character {
}
