/*
 * Holds two editable strings on a component: a notification message and the text for its alert
 * action.
 */
using UnityEngine;

namespace PRIDALIN
{
	public class NotificationForIOS : MonoBehaviour
	{
			public string MessageToBeDisplay="Compete with world class players. Race and Destroy.";
			public string MessageToAlertAction="3D Dark Racers";

	}
}
