/*
 * Declares an event handler delegate taking a sender and a MyEvent.
 */
using BriroMex.Model;

namespace BriroMex.Extensions
{    
        public delegate void MyHandler1(object sender, MyEvent e);
    
}
