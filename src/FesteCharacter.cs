/*
 * A Character subtype with no members of its own, so it behaves exactly like Character.
 */
using UnityEngine;

public class FesteCharacter : Character 
{

}
