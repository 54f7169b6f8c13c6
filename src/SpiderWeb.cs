/*
 * Draws a line from a fixed start point to the spider, following the spider's local position every
 * frame.
 */
using UnityEngine;

public class SpiderWeb : MonoBehaviour
{
	public GameObject spider;

	private LineRenderer lineRenderer;

	private void OnEnable()
	{
		this.lineRenderer = base.GetComponent<LineRenderer>();
		this.lineRenderer.SetPosition(0, this.spider.transform.localPosition);
	}

	private void Update()
	{
		this.lineRenderer.SetPosition(1, this.spider.transform.localPosition);
	}
}
