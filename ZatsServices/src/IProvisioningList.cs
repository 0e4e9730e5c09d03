/*
 * Entries sit under an int key; Get and Remove also match the dsk bytes.
 */
namespace Zats.Services
{
    public interface IProvisioningList
    {
        void Add(int key, byte[] dsk, SecuritySchemes[] schemes, Modes mode);

        void Clear(int key);

        ProvisioningItem Get(int key, byte[] dsk);

        void Remove(int key, byte[] dsk);
    }
}
