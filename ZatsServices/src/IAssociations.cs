/*
 * Declares association operations addressed through a controller Alias to a target Node and a byte
 * group id. Results come back as BasicResult types.
 */
using ZWave;
using static Zats.Services.BasicResult;

namespace Zats.Services {
    public interface IAssociations {
        Void EnableSupport(Alias[] controlles);

        BasicResult.AssociationGetGroups GetGroups(Alias controllerNumber, Node deviceId);

        /// <summary>
        /// IsAssignReturnRoutes defaults to false, so callers can omit it here and in
        /// AssociationCreate.
        /// </summary>
        BasicResult.Void RemoveNodeId(Alias controllerNumber, Node deviceId, byte groupId, Node destNodeId, bool IsAssignReturnRoutes = false);

        BasicResult.Void AssociationCreate(Alias controllerNumber, Node deviceId, byte groupId, Node destNode, bool IsAssignReturnRoutes = false);

        /// <summary>
        /// Takes a group id, unlike GetGroups, which takes only the controller and device.
        /// </summary>
        BasicResult.AssociationGetNodes GetNodes(Alias controllerNumber, Node associativeDevice, byte groupId);
    }
}
