/*
 * Empty PersonAvatar subclass that marks an avatar as the home owner's.
 */
using UnityEngine;

public class HomeOwnerAvatar : PersonAvatar
{
}
