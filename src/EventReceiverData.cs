/*
 * Serializable record of a receiver, a method name and a sender, matching the arguments of
 * StaticHelpers.SendCustomMessage.
 */
using UnityEngine;


[System.Serializable]
public class EventReceiverData
{
	public GameObject receiver;
	public string method;
	public GameObject sender;
}
