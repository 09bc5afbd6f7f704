/*
 * Inherits the name, score and image fields of ProfileData and adds no members of its own.
 */
using UnityEngine;

public class Profile : ProfileData{

}
