using System.ServiceModel;

using EntitiesLayer;

namespace AddressService
{
    // No namespace is given, so the actions are the ones the client's proxy calls:
    // http://tempuri.org/IAddressService/GetAddresses and .../UpdateAddress.
    [ServiceContract]
    public interface IAddressService
    {
        [OperationContract]
        Address[] GetAddresses();

        [OperationContract]
        void UpdateAddress(Address adrObject);
    }
}
