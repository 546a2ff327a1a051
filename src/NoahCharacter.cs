using UnityEngine;

//------------------
public class NoahCharacter : Character {
}
