/*
 * Holds the list of active event entries inside ServerConfig; defaultConfig fills it with one
 * entry.
 */
using System.Collections.Generic;

public class EventGameConfigServer
{
    public List<EventActiving> eventsActive;

    public EventGameConfigServer() { }
    
}
