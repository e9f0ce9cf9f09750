/*
 * A UnityException subtype that can be built with or without a message.
 */
using UnityEngine;

public class IxdeniaException : UnityException
{
	public IxdeniaException(string message) : base(message)
	{
	}

	public IxdeniaException()
	{
	}
}
