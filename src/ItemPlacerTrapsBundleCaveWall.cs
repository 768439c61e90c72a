/*
 * Limits cave wall bundle placement to traps, using cave chunks only. There must be no tutorial or
 * introduction, and automatic traps must be allowed. In versus modes, chunks from the track length
 * on are skipped and bundles are limited to the ids listed for cave walls. Reset also loads the
 * wall spacing from the current versus data.
 */
using System;
using System.Collections.Generic;

public class ItemPlacerTrapsBundleCaveWall : ItemPlacerRandomBundleOnCaveWall
{
    /// <summary>
    /// One scratch list per class, shared by all its instances; the array returned from it is a
    /// separate copy.
    /// </summary>
    static List<ItemsBundle> filterHelper = new List<ItemsBundle>(32);

    public override bool ShouldAddItems(TrackChunkBehavior chunkBehavior)
    {
        if (TrackManager.Instance.TutorialActive || IntroductionManager.Instance.IsIntroductionActive())
        {
	        return false;
        }

        // Chunks whose sidewall type is not Cave get no wall traps.
        if (chunkBehavior.chunk.sidewallMeshGenerator.type != SidewallMeshGeneratorType.Cave) return false;

        if (!GameModeManager.AllowAutomaticTraps())
        {
            return false;
        }

        if (GameModeManager.IsAnyVersusMode() &&
            chunkBehavior.chunk.absoluteDistance >= VersusManager.Instance.CurrentVersus.track.length)
        {
            return false;
        }

        return true;
    }

    protected override ItemsBundle[] FilterActiveBundles(ItemsBundle[] bundles)
    {
        if (GameModeManager.IsAnyVersusMode())
        {
            return FilterValidBundles(bundles,
                                      VersusManager.Instance.CurrentVersus.track.itemsCaveWallBundlesIds);
        }

        return base.FilterActiveBundles(bundles);
    }

    private static ItemsBundle[] FilterValidBundles(ItemsBundle[] bundles, string[] validIds)
    {
        filterHelper.Clear();

        for (int i = 0; i < bundles.Length; ++i)
        {
            // Matching is by exact GameObject name through Array.IndexOf, unlike the
            // case-insensitive sort in Awake.
            if (Array.IndexOf(validIds, bundles[i].gameObject.name) >= 0)
            {
                filterHelper.Add(bundles[i]);
            }
        }

        return filterHelper.ToArray();
    }

    public override void Reset()
    {
        // base.Reset first clears the counters, the shared spheres and the cached bundle list; the
        // versus values below then replace the inspector values.
        base.Reset();

        if (GameModeManager.IsAnyVersusMode())
        {
            VersusData currentVersusData = VersusManager.Instance.CurrentVersus;

            this.averageItemSeparationMeters = currentVersusData.trapsBundlePacerCaveWall.averageSeparationMeters;

            this.startingDistanceWithoutItems = currentVersusData.trapsBundlePacerCaveWall.startingDistanceWithoutItems;
            this.minDistanceBetweenItemsGroup = currentVersusData.trapsBundlePacerCaveWall.minDistanceBetweenGroups;
            this.maxDistanceBetweenItemsGroup = currentVersusData.trapsBundlePacerCaveWall.maxDistanceBetweenGroups;

            this.maxItemsInGroup = currentVersusData.trapsBundlePacerCaveWall.maxItemsInGroup;

            this.minScale = this.maxScale = 1.0f;
            this.minRotation = this.maxRotation = 0;
            this.maxFloorAngleTolerance = 10.0f;
        }
    }
}
