using AutoMapper;
using IxreTro.Module.DTO;
using PririRa.BO;
using System;

namespace IxreTro.Module
{
    /// <summary>
    /// Der AutomapperProfile ist von NuGet Automapper Version 6.0.0 für die Weboberfläche hinzugekomnen
    /// es werden Objekte zwischen Schnitstellen ausgetauscht, dabei können auch alle .domain Objekte über den Automapper ausgetauscht werden
    /// </summary>
    public class AutomapperProfile : Profile
    {
        public AutomapperProfile()
        {
            CreateMap<CustomSettings, CustomSettingsDTO>().ReverseMap();
        }
    }
}
