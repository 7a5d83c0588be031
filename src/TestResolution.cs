/*
 * Declares a toggle flag and two counters; its Unity callback bodies are all empty.
 */
using UnityEngine;

public class TestResolution : MonoBehaviour
{
	private bool toggleBool = true;

	private int i;

	private int sum;

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnGUI()
	{
	}
}
