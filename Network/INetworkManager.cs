/*
 * Contract for listing devices as string pairs, opening one by id at a baud rate, and closing it.
 */
using System;
using System.Collections.Generic;

namespace Network
{
    public interface INetworkManager
    {
        List<Tuple<string, string>> EnumDevices();
        bool Open(string devid, uint baud);
        void Close();
    }
}
