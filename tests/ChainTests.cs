/*
 * The placer and chain scripts run on tables from Table.Build, with Host frames stepped by hand
 * and trigger contacts faked through SendMessage, since the stub has no physics. A spot whose
 * collider is off counts as taken. With one chain tile at the origin, RearrangeChain puts placer 1
 * at x = -2 and placer 2 at x = 2.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ChainTests {

	static PlayerContoller Player => Camera.main.GetComponent<PlayerContoller>();

	static Collider Collider(Transform t, string child) => t.Find(child).GetComponent<Collider>();

	/// <summary>
	/// Spots 1 to count are taken by turning their colliders off, and the rest are freed: 5 takes
	/// all of them, 4 leaves Spot 5 free.
	/// </summary>
	static void TakeSpots(Transform placer, int count) {
		for (int i = 1; i <= 5; i++)
			Collider(placer, "Spot " + i).enabled = i > count;
	}

	/// <summary>
	/// With all five spots taken, placer 2 moves beside the chain end to x = 2. With one spot free,
	/// it stays at 0.
	/// </summary>
	[Theory]
	[InlineData(5, 2f)]
	[InlineData(4, 0f)]
	public void CheckPlacersRearrangesOnlyWhenAllSpotsAreTaken(int taken, float placerX) {
		Table.Build("5-6", "0-0", "1-1");
		Transform placer = Player.pipPlacer_2;
		GameObject tile = GameInfo.chainList[0];
		TakeSpots(placer, taken);
		Collider pip = placer.Find("Spot 1").GetChild(0).GetChild(0).GetComponent<Collider>();
		pip.enabled = false;

		Player.StartCoroutine(placer.GetComponent<PlacerInfo>().CheckPlacers(false, tile, 0.2f));
		// While the check waits, the placer is not found under the Untagged tag and the end tile's
		// collider is off. Both come back after 0.4 s.
		Assert.DoesNotContain(placer.gameObject, GameObject.FindGameObjectsWithTag("Untagged"));
		Assert.False(tile.GetComponent<Collider>().enabled);
		Host.RunFrame(0.2f);
		Assert.Equal(new Vector3(placerX, 0f, 0f), placer.position);
		Host.RunFrame(0.2f);
		Assert.Contains(placer.gameObject, GameObject.FindGameObjectsWithTag("Untagged"));
		Assert.True(tile.GetComponent<Collider>().enabled && pip.enabled);
	}

	[Fact]
	public void DoubleSpawnsTheCircuitCheckerThatRearrangesOnATileAndIsGone() {
		Table.Build("6-6", "0-0", "1-1");
		Transform placer = Player.pipPlacer_1;
		PlacerInfo placerInfo = placer.GetComponent<PlacerInfo>();
		// The spawned checker must appear at this position, not at the placer's.
		placerInfo.circuitChecherPosition.position = new Vector3(3f, 0f, 1f);
		TakeSpots(placer, 5);

		Player.StartCoroutine(placerInfo.CheckPlacers(true, GameInfo.chainList[0], 0.2f));
		Host.RunFrame(0.2f);
		GameObject checker = Assert.Single(GameObject.FindGameObjectsWithTag("CircuitChecker"));
		Assert.Equal(new Vector3(3f, 0f, 1f), checker.transform.position);
		Assert.Equal(new Vector3(0f, 0f, 0f), placer.position);

		Host.RunFrame(0.1f);
		// A touch by the pile moves nothing. A touch by the chain tile moves placer 1 to x = -2.
		checker.SendMessage("OnTriggerEnter", Table.pile.GetComponent<Collider>());
		Assert.Equal(new Vector3(0f, 0f, 0f), placer.position);
		checker.SendMessage("OnTriggerEnter", GameInfo.chainList[0].GetComponent<Collider>());
		Assert.Equal(new Vector3(-2f, 0f, 0f), placer.position);
		// The checker stays through one more 0.1 s frame and is gone after a further 0.4 s.
		Host.RunFrame(0.1f);
		Assert.True(checker);
		Host.RunFrame(0.4f);
		Assert.False(checker);
	}

	[Fact]
	public void CheckAdjacentTilesTakesTouchedSpotsAndRearrangesABoxedInEnd() {
		Table.Build("5-6", "0-0", "1-1");
		Transform placer_1 = Player.pipPlacer_1, placer_2 = Player.pipPlacer_2;
		// All of placer 2's spots start taken yet end free, because touches by the chain's end
		// tile don't take them. Rack-tile touches take placer 1's spots, which moves it, and its
		// spot loses its enabler.
		TakeSpots(placer_2, 5);

		Player.StartCoroutine(placer_1.GetComponent<PlacerInfo>().CheckAdjacentTiles());
		Host.RunFrame(1.5f);
		Host.RunFrame(0.1f);
		foreach (Transform spot in placer_1)
			spot.gameObject.SendMessage("OnTriggerEnter", Collider(Camera.main.GetComponent<GameInfo>().Rack(0), "Tile"));
		foreach (Transform spot in placer_2)
			spot.gameObject.SendMessage("OnTriggerEnter", GameInfo.chainList[0].GetComponent<Collider>());
		Host.RunFrame(0.5f);

		Assert.Equal(new Vector3(-2f, 0f, 0f), placer_1.position);
		Assert.False(Collider(placer_1, "Spot 5").enabled);
		Assert.True(Collider(placer_2, "Spot 5").enabled);
		Assert.False(placer_1.Find("Spot 5").GetComponent<TilePlacerEnabler>());
	}

	[Fact]
	public void MirrorReflectsAcrossTheFloor() {
		Host.Clear();
		Transform original = new GameObject("Original").transform;
		original.position = new Vector3(2f, 3f, 5f);
		original.rotation = new Quaternion(0.1f, 0.2f, 0.3f, 0.9f);
		Mirror mirror = new GameObject("Reflection").AddComponent<Mirror>();
		mirror.original = original;
		Host.RunFrame(0.1f);
		Assert.Equal(new Vector3(2f, -3f, 5f), mirror.transform.position);
		Assert.Equal(new Quaternion(0.1f, -0.2f, 0.3f, -0.9f), mirror.transform.rotation);
	}
}
