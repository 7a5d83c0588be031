/*
 * Its Start and Update bodies are empty, so attaching it adds no behaviour.
 */
using UnityEngine;

public class boy11 : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
