/*
 * Media delegate contract that adds no members to IMoPubDelegate.
 */
using Branono;

public interface IMediaDelegate : IMoPubDelegate
{
}
