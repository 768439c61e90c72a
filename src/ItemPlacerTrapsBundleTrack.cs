/*
 * Limits the on-track bundle placer to traps: only chunks with a floor, outside the tutorial and
 * introduction, and only when automatic traps are allowed. In versus modes, chunks beyond the
 * track length are skipped and bundles are limited to the track ids. Reset loads spacing from the
 * versus data only in single-player versus.
 */
using System;
using System.Collections.Generic;

public class ItemPlacerTrapsBundleTrack : ItemPlacerRandomBundleOnTrack
{
    static List<ItemsBundle> filterHelper = new List<ItemsBundle>(32);

    public override bool ShouldAddItems(TrackChunkBehavior chunkBehavior)
    {
        if(TrackManager.Instance.TutorialActive || IntroductionManager.Instance.IsIntroductionActive())
        {
            return false;
        }

        // This is the same floor test the manager applies before it asks any placer.
        if (!chunkBehavior.chunk.trackMeshGenerator.hasFloor) return false;

        if (!GameModeManager.AllowAutomaticTraps())
        {
            return false;
        }

        if (GameModeManager.IsAnyVersusMode() && chunkBehavior.chunk.absoluteDistance >= VersusManager.Instance.CurrentVersus.track.length)
        {
            return false;
        }

        return true;
    }

    protected override ItemsBundle[] FilterActiveBundles(ItemsBundle[] bundles)
    {
        if (GameModeManager.IsAnyVersusMode())
        {
            return FilterValidBundles(bundles, VersusManager.Instance.CurrentVersus.track.itemsTrackBundlesIds);
        }

        return base.FilterActiveBundles(bundles);
    }

    private static ItemsBundle[] FilterValidBundles(ItemsBundle[] bundles, string[] validIds)
    {
        filterHelper.Clear();

        for (int i = 0; i < bundles.Length; ++i)
        {
            if (Array.IndexOf(validIds, bundles[i].gameObject.name) >= 0)
            {
                filterHelper.Add(bundles[i]);
            }
        }

        return filterHelper.ToArray();
    }

    public override void Reset()
    {
        base.Reset();

        // Only VersusSinglePlayer replaces the tuning here, while the cave placers do so in every
        // versus mode. Other versus modes keep the inspector values but still filter bundles by
        // the versus ids.
        if (GameModeManager.GetMode() == GameMode.VersusSinglePlayer)
        {
            VersusData currentVersusData = VersusManager.Instance.CurrentVersus;

            this.averageItemSeparationMeters = currentVersusData.trapsBundlePlacerTrack.averageSeparationMeters;

            this.startingDistanceWithoutItems = currentVersusData.trapsBundlePlacerTrack.startingDistanceWithoutItems;
            this.minDistanceBetweenItemsGroup = currentVersusData.trapsBundlePlacerTrack.minDistanceBetweenGroups;
            this.maxDistanceBetweenItemsGroup = currentVersusData.trapsBundlePlacerTrack.maxDistanceBetweenGroups;

            this.maxItemsInGroup = currentVersusData.trapsBundlePlacerTrack.maxItemsInGroup;

            // Fixed scale 1 and zero spin make the random scale and rotation draws constant.
            this.minScale = this.maxScale = 1.0f;
            this.minRotation = this.maxRotation = 0;
            this.maxFloorAngleTolerance = 10.0f;
        }
    }
}
