// Imported by the level object scripts; nothing of it is used.
namespace Network.Share.Protocol
{
}
