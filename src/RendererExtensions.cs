/*
 * Visibility tests used for sight checks. Both return false when the bounds lie outside the camera
 * frustum or while the invisible booster is on. Otherwise they cast rays from the camera to decide
 * what is in sight.
 */
using System.Linq;
using UnityEngine;

public static class RendererExtensions
{
	public static bool IsVisibleFrom(this Renderer renderer, Camera camera)
	{
		Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
		if(!GeometryUtility.TestPlanesAABB(planes, renderer.bounds) || PlayerBoosters.Instance.invisible_on)
		{
			return false;
		}
		
		RaycastHit cast;
		// Unlimited-range ray toward the renderer's pivot. It counts as visible if the first
		// collider hit has the renderer's tag.
		Physics.Raycast(camera.transform.position, renderer.transform.position - camera.transform.position, out cast);
		return cast.collider != null && cast.collider.CompareTag(renderer.tag);
	}
	
	public static bool IsAnyHitBoxVisibleFrom(this Renderer renderer, Camera camera, Transform bodyParent)
	{
		Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
		if(!GeometryUtility.TestPlanesAABB(planes, renderer.bounds) || PlayerBoosters.Instance.invisible_on)
		{
			return false;
		}
		
		// Checks each non-trigger collider under bodyParent, casting up to 50 units while ignoring
		// triggers. The body counts as seen as soon as one ray's first hit is that same collider.
		return bodyParent.GetComponentsInChildren<Collider>().Where(p => !p.isTrigger).Any(p => {
			RaycastHit cast;
		
			Physics.Raycast(camera.transform.position, p.transform.position - camera.transform.position, out cast, 50f, -1, QueryTriggerInteraction.Ignore);
			return cast.collider == p;
		});
	}
}
