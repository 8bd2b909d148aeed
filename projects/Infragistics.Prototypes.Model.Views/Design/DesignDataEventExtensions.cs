/*
 * Turns a data event into a localized phrase that names it in present or past tense for a given
 * device, optionally wrapped in a sentence with a trigger name. Every public path ends in
 * GetEventNameResource. It reads the event's DesignEventMetadata and asks GetInputKeys for
 * candidate resource-key suffixes, built from the inputs that the metadata shares with the
 * device's target. It then formats the first resource found with the source state name. The
 * trigger variants use the metadata's AppliesOverTrigger flag to decide whether the tense phrase
 * goes inside the trigger sentence. Without metadata, or when no resource matches, the event's own
 * name is returned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Platforms;

namespace Infragistics.Prototypes.Model.Views.Design
{
    /// <summary>
    /// Provides helper routines for data event.
    /// </summary>
    public static class DesignDataEventExtensions
    {
        /// <summary>
        /// Gets the name of the event revealed by the event name and on the specified device.
        /// </summary>
        /// <param name="dataEvent">The event.</param>
        /// <param name="device">The device.</param>
        /// <param name="sourceStateName">Name of the source state.</param>
        /// <param name="triggerName">Name of the trigger.</param>
        /// <returns>A localized string that is a verb in the present tense form.</returns>
        public static string GetPresentFormOnTrigger(this DataEvent dataEvent, Device device, string sourceStateName, string triggerName)
        {
            string presentForm = dataEvent.GetPresentForm(device, sourceStateName);
            DesignEventMetadata metadata = dataEvent.GetMetadata<DesignEventMetadata>();
            // Missing metadata counts as applying over the trigger, so events without metadata
            // still get the trigger wording; only metadata that clears the flag yields the bare
            // phrase.
            if (metadata == null || metadata.AppliesOverTrigger)
                return SR.DesignEventMetadataPresentEventOnTrigger(presentForm, triggerName);
            return presentForm;
        }

        /// <summary>
        /// Gets the name of the event revealed by the event name and on the specified device.
        /// </summary>
        /// <param name="dataEvent">The event.</param>
        /// <param name="device">The device.</param>
        /// <param name="sourceStateName">Name of the source state.</param>
        /// <param name="triggerName">Name of the trigger.</param>
        /// <returns>A localized string that is a verb in the past tense form.</returns>
        public static string GetPastFormOnTrigger(this DataEvent dataEvent, Device device, string sourceStateName, string triggerName)
        {
            string pastForm = dataEvent.GetPastForm(device, sourceStateName);
            DesignEventMetadata metadata = dataEvent.GetMetadata<DesignEventMetadata>();
            // Same rule as the present form: missing metadata still wraps the phrase with the
            // trigger name.
            if (metadata == null || metadata.AppliesOverTrigger)
                return SR.DesignEventMetadataPastEventOnTrigger(pastForm, triggerName);
            return pastForm;
        }

        /// <summary>
        /// Gets the past form.
        /// </summary>
        /// <param name="dataEvent">The dataEvent.</param>
        /// <param name="device">The device.</param>
        /// <param name="sourceStateName">Name of the source state.</param>
        /// <param name="triggerName">Name of the trigger.</param>
        public static string GetPastForm(this DataEvent dataEvent, Device device, string sourceStateName, string triggerName)
        {
            DesignEventMetadata metadata = dataEvent.GetMetadata<DesignEventMetadata>();
            // Unlike GetPastFormOnTrigger, missing metadata here means no trigger wording; only
            // metadata with AppliesOverTrigger set reaches the trigger path, whose own check then
            // passes and wraps the phrase.
            bool appliesOverTrigger = metadata != null && metadata.AppliesOverTrigger;
            if (!appliesOverTrigger)
                return GetPastForm(dataEvent, device, sourceStateName);
            return GetPastFormOnTrigger(dataEvent, device, sourceStateName, triggerName);
        }

        /// <summary>
        /// Gets the name of the event revealed by the event name and on the specified device.
        /// </summary>
        /// <param name="dataEvent">The event.</param>
        /// <param name="device">The device.</param>
        /// <param name="sourceStateName">Name of the source state.</param>
        /// <returns>A localized string that is a verb in the present tense form.</returns>
        public static string GetPresentForm(this DataEvent dataEvent, Device device, string sourceStateName)
        {
            return dataEvent.GetEventNameResource(device, sourceStateName, "Present");
        }

        /// <summary>
        /// Gets the name of the event revealed by the event name and on the specified device.
        /// </summary>
        /// <param name="dataEvent">The event.</param>
        /// <param name="device">The device.</param>
        /// <param name="sourceStateName">Name of the source state.</param>
        /// <returns>A localized string that is a verb in the present tense form.</returns>
        public static string GetPresentFormNoTrigger(this DataEvent dataEvent, Device device, string sourceStateName)
        {
            // For each suffix, PresentNoTrigger is tried before Present, so a Present resource for
            // an earlier suffix wins over a PresentNoTrigger resource for a later suffix.
            return dataEvent.GetEventNameResource(device, sourceStateName, "PresentNoTrigger", "Present");
        }

        /// <summary>
        /// Gets the name of the event revealed by the event name and on the specified device.
        /// </summary>
        /// <param name="dataEvent">The event.</param>
        /// <param name="device">The device.</param>
        /// <param name="sourceStateName">Name of the source state.</param>
        /// <returns>A localized string that is a verb in the past tense form.</returns>
        public static string GetPastForm(this DataEvent dataEvent, Device device, string sourceStateName)
        {
            return dataEvent.GetEventNameResource(device, sourceStateName, "Past");
        }
        
        /// <summary>
        /// Gets the name of the event revealed by the event name and on each device.
        /// </summary>
        /// <param name="dataEvent">The event.</param>
        /// <param name="sourceStateName">Name of the source state.</param>
        /// <returns>A localized string that is a verb in the past tense form.</returns>
        public static IEnumerable<string> GetPastFormForAllDevices(this DataEvent dataEvent, string sourceStateName)
        {
            // The Select is deferred, so resources are looked up again, with the culture current
            // at that time, each time the result is enumerated.
            return Devices.AvailableDevices.Select(d => dataEvent.GetEventNameResource(d, sourceStateName, "Past"));
        }

        /// <summary>
        /// Suffixes are searched in the order GetInputKeys yields them, and within each suffix the
        /// tense keys in the order given; the first non-null resource becomes a format string whose
        /// {0} receives sourceStateName. Example: prefix P, tense Past and the empty suffix look up
        /// the key PPast.
        /// </summary>
        private static string GetEventNameResource(this DataEvent dataEvent, Device device, string sourceStateName, params string[] verbTenseKey)
        {
            DesignEventMetadata metadata = dataEvent.GetMetadata<DesignEventMetadata>();
            if (metadata != null)
            {
                IEnumerable<string> inputKeys = GetInputKeys(metadata, device);
                foreach (string inputKind in inputKeys)
                {
                    for (int i = 0; i < verbTenseKey.Length; i++)
                    {
                        string resourceFormat = GetResource(metadata, verbTenseKey[i], inputKind);
                        if (resourceFormat != null)
                            return string.Format(CultureInfo.CurrentCulture, resourceFormat, sourceStateName);
                    }
                }
            }

            // Reached when there is no metadata or when no suffix and tense pair produced a
            // resource.
            return dataEvent.Name;
        }

        /// <summary>
        /// Yields suffixes from general to specific. The empty suffix comes first, so an
        /// input-independent resource always wins when present. Next come all shared inputs joined,
        /// then each single input, then joined subsets from the largest size down to two. Example
        /// with shared inputs sorted as A, B, C: empty, ABC, A, B, C, then subsets of three and
        /// then of two.
        /// </summary>
        private static IEnumerable<string> GetInputKeys(DesignEventMetadata metadata, Device device)
        {
            // Yielding nothing makes the caller fall back to the event name.
            if (metadata == null)
                yield break;

            yield return string.Empty;

            var target = device.Target;
            
            // The sorting ensures that the localized string {0}{1} always result in "{0} {1}" 
            // and not "{1} {0}" irrespective of the ordering of their enum values.
            var matches = metadata.InputKinds.Intersect(target.Inputs).Select(i => i.ToString()).ToList();
            // The default string comparer is culture-sensitive, so key order follows the current
            // culture's sort rules.
            matches.Sort();
            
            // With no shared inputs this joins to the empty string again, which repeats the first
            // lookup without changing the result.
            yield return string.Join(string.Empty, matches);
            for (int i = 0; i < matches.Count; i++)
                yield return matches[i];
            
            // Add all the variations after the single entries to ensure that the single entry resource 
            // takes precedence over the combination.
            for (int i = matches.Count; i > 1; i--)
            {
                // Larger subsets are tried before smaller ones, so a more specific combined
                // resource wins over a narrower one.
                foreach (IEnumerable<string> combination in matches.Combinations(i))
                {
                    yield return string.Join(string.Empty, combination);
                }
            }
        }

        private static string GetResource(DesignEventMetadata metadata, string verbTenseKey, string inputKinds)
        {
            // No culture is passed, so the lookup uses the current UI culture; a missing key gives
            // null, and the caller then moves on to the next candidate.
            return SR.ResourceManager.GetString(metadata.ResourceKeyPrefix + verbTenseKey + inputKinds);
        }
    }
}
