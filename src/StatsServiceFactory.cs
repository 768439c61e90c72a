/*
 * Maps a stats service type to a new service instance; FLURRY gives a new StatsFlurry and every
 * other value returns null.
 */
using UnityEngine;

public class StatsServiceFactory {

    public StatsServiceFactory() {

    }

    public static iStatsService Create(StatsServiceType bet) {
        switch (bet) {
            case StatsServiceType.FLURRY:
                return new StatsFlurry();
        }
        return null;
    }
}
