/*
 * Declares an empty MonoBehaviour in the PRIDALIN namespace, with no members.
 */
using UnityEngine;

namespace PRIDALIN
{
	public class InputCustom : MonoBehaviour {
	 
	}
}
