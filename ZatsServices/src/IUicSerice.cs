/*
 * Declares UIC operations on topic strings: publish and subscribe, targeted by UNID, group or
 * endpoint, along with inclusion, exclusion, node listing and SmartStart list handling. Devices
 * can be registered with a UNID string and unregistered. Inclusion and exclusion return UicResult
 * values.
 */
using System.Collections.Generic;
using ZWave;
using ZWave.UicApplication.PayloadWrappers.Enums;

namespace Zats.Services
{
    public interface IUicSerice
    {
        void SetDefault (Alias uicDeviceNumber, int timeoutMs);
        void Publish( Alias uicDeviceNumber, string topic,  string payload);
        void PublishByUNID( Alias uicDeviceNumber, string topic, string payload);
        /// <summary>
        /// Adds an int group to the publish arguments.
        /// </summary>
        void PublishByGroup( Alias uicDeviceNumber, string topic, string payload, int group);

        void Subscribe(Alias uicDeviceNumber, string topic);
        void SubscribeByUNID(Alias uicDeviceNumber, string topic);
        void SubscribeByUNIDandEndPoint(Alias uicDeviceNumber, string topic, string endPoing);
        UicResult.Inclusion IncludeNode(Alias uicDeviceNumber, Alias zwaveEndDevice, int timeoutMs);
        UicResult.Inclusion ClassicIncludeNode(Alias uicDeviceNumber, Alias zwaveEndDevice, int timeoutMs);
        UicResult.Exclusion ExcludeNode(Alias uicDeviceNumber, Alias zwaveEndDevice, int timeoutMs);
        /// <summary>
        /// Takes no UIC device, only the end device and a timeout.
        /// </summary>
        UicResult.Exclusion FailedRemove(Alias zwaveEndDevice, int timeoutMs);
        /// <summary>
        /// Links a device Alias to a UNID string; UnRegisterUicDevice takes only the Alias.
        /// </summary>
        void RegisterUicDevice(Alias virtualDeviceNumber, string unID);
        void UnRegisterUicDevice(Alias virtualDeviceNumber);
        void SubscribeToAllUNID(Alias uicDeviceNumber, string topic);
        void PublishByUNIDandEp(Alias uicDeviceNumber, string topic, string payload, string ep);
        UicResult.GetNodes GetNodes(int timeout);
        void SetOnOff(Alias uicDeviceNumber, OnOffStatuses onOffStatus, string ep);
        /// <summary>
        /// Takes no device Alias, only the topic.
        /// </summary>
        void SubscribeToAllUNIDandEp(string topic);
        List<string> GetSmartStartListEntries(int timeoutMs);
        /// <summary>
        /// Takes a list of string entries, the same type that GetSmartStartListEntries returns.
        /// </summary>
        void DeleteSmartStartListEntries(List<string> entries, int timeoutMs);
    }
}
