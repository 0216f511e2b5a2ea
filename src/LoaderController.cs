/*
 * Lets scene objects start an asynchronous scene load by name.
 */
using UnityEngine;

namespace Solitaire
{
	public class LoaderController : MonoBehaviour
	{
		public void LoadScene(string name)
		{
			ScenesController.LoadSceneAsync(name);
		}
	}
}
