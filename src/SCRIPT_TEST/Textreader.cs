/*
 * Adds only an empty Start to everything inherited from AudioManager.
 */
using UnityEngine;

public class Textreader : AudioManager
{
	private void Start ()
	{
			
	}
}
