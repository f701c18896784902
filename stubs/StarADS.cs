// Stand-in for the ad network SDK: an ad is loaded once its connector is created (a test may
// set it not loaded); a shown ad is displayed, then closed on a later frame, as by a viewer.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace com.xl.starads
{
    public class StarADS : MonoBehaviour
    {
        public readonly Dictionary<string, StarADSConnector> connectors = new Dictionary<string, StarADSConnector>();

        public StarADSConnector Create(string network)
        {
            return connectors[network] = new StarADSConnector(network, this);
        }

        void OnDestroy()
        {
            StarADSConnector.Clear();
        }
    }

    public class StarADSConnector
    {
        public static event Action<string, string> didFailToLoadInPlay;
        public static event Action<string> didDisplayInterstitial;
        public static event Action<string> didClose;
        public bool loaded = true;
        readonly string network;
        readonly StarADS owner;

        internal StarADSConnector(string network, StarADS owner)
        {
            this.network = network;
            this.owner = owner;
        }

        internal static void Clear()
        {
            didFailToLoadInPlay = null;
            didDisplayInterstitial = null;
            didClose = null;
        }

        public bool isReadyInterstitial() { return loaded; }

        public void showInterstitial()
        {
            if (!loaded)
            {
                if (didFailToLoadInPlay != null) didFailToLoadInPlay(network, "no ad loaded");
                return;
            }
            if (didDisplayInterstitial != null) didDisplayInterstitial(network);
            owner.StartCoroutine(CloseLater());
        }

        IEnumerator CloseLater()
        {
            yield return null;
            if (didClose != null) didClose(network);
        }
    }
}
